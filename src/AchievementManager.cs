/// <summary>
/// Tracks per-game play statistics fed in through handleEvent, tests them against three active
/// achievement goals, and stores recorded goals as per-category bitmasks through
/// PlayerPrefsManager. Start restores saved masks and active slots (or default slots on first run),
/// builds the threshold and text tables, and creates the completion overlay. Every handleEvent call
/// updates counters and then runs checkAchievements, which calls unlockAchievement for each slot
/// whose goal is met. During play an unlock only plays the overlay, once per slot per game.
/// EVENT_GAME_OVER sets gameover so that the check after it records the unlock, reports it through
/// GCManager, picks the next goal for that slot and saves. EVENT_START_GAME must come before other
/// events because it creates the per-slot flags that unlockAchievement reads.
/// </summary>
[System.Serializable]
public class AchievementManager : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Per-category bitmasks as loaded by loadAchievements, or zero on first run. Start copies them
	/// into achievements, and after that this class reads only the array.
	/// </summary>
	public int score;
	public int chain;

	public int time;

	public int powerup;

	public int shop;

	public int tap;

	/// <summary>
	/// Holds one bitmask per category, indexed by the category constants (score 0 through tap 5).
	/// Bit n is set when goal n of that category is recorded, so 0b101 means goals 0 and 2.
	/// </summary>
	public int[] achievements;

	/// <summary>
	/// Category indices pick the row in achievements, strings and achievementids, and fill the
	/// first element of each current slot.
	/// </summary>
	static public int SCORE_ACHIEVEMENTS = 0;

	/// <summary>
	/// Goal numbers within a category index that category's row in strings and achievementids. For
	/// score, chain and time goals they also index scores, chains and times.
	/// </summary>
	static public int SCORE_10k = 0;

	public int[] scores;

	static public int CHAIN_2_COLORS = 0;

	public int[] chains;

	static public int TIME_50 = 0;

	public float[] times;

	static public int POWERUP_USE = 0;

	static public int SHOP_CONTINUE = 0;

	static public int TAP_3_TAP_DOTS = 0;

	/// <summary>
	/// Restores saved state and builds the tables and overlay that handleEvent and
	/// unlockAchievement depend on.
	/// </summary>
	public virtual void Start() {
		lastunlocked = 0;
		// Score thresholds indexed by goal number: SCORE_140k = 2 reads scores[2] = 140000, and
		// the same number picks the text in strings[0].
		this.scores = new int[]{ 10000, 15000, 140000, 80000, 100000, 150000, 250000, 500000, 300000, 800000, 500000, 1500000, 1000000, 1000000, 4000000 };
		// Minimum longest chain for each chain goal. A 0 leaves the decision to the goal's own
		// counter; CHAIN_9_NO_POWERS = 3 needs longestChain >= chains[3] = 9 before it is tested
		// at all.
		this.chains = new int[]{ 0, 0, 8, 9, 10, 0, 0, 0, 12, 0, 14 };
		// Seconds for each time goal; TIME_120_ONE_HEART = 3 reads times[3] = 120.
		this.times = new float[]{ 50, 80, 110, 120, 180 };
		// With no saved ACH_score key, the three slots start at the first power, score and chain
		// goals, and every mask is zero.
		if (!this.loadAchievements()) {
			this.current = new int[][]{ new int[]{ AchievementManager.POWERUP_ACHIEVEMENTS, AchievementManager.POWERUP_USE }, new int[]{ AchievementManager.SCORE_ACHIEVEMENTS, AchievementManager.SCORE_10k }, new int[]{ AchievementManager.CHAIN_ACHIEVEMENTS, AchievementManager.CHAIN_2_COLORS } };
			this.score = 0;
			this.chain = 0;
			this.time = 0;
			this.powerup = 0;
			this.shop = 0;
			this.tap = 0;
		}
		// Built after the load so it holds the saved masks in both paths, in the same order
		// saveAchievements writes them.
		this.achievements = new int[]{ this.score, this.chain, this.time, this.powerup, this.shop, this.tap };
		this.strings = new string[][]{ new string[]{ "Score 10,000 points", "Score 15,000 points with only two dot combos", "Score 140,000 points", "Score 80,000 points with only two-dot combos", "Score 100,000 points before dots reach the bottom half", "Score 150,000 points before tapping fast dots", "Score 250,000 points before using a Power", "Score 500,000 points", "Score 300,000 points before dots reach the bottom half", "Score 800,000 points", "Score 500,000 points before tapping fast dots", "Score 1,500,000 points before using a Power", "Score 1,000,000 points before dots reach the bottom half", "Score 1,000,000 points with only two dot combos", "Score 4,000,000 points" }, new string[]{ "Connect two colors with a Combo Dot", "Connect three colors with a Combo Dot", "Get an 8 combo before using a Power", "Get a 9 combo before using a Power", "Get a 10 combo before using a Power", "Get three 7-combos in one game", "Get three 9 combos in one game", "Combo three colors using Combo Dots twice", "Get a 12 combo before using a Power", "Get six 9 combos in one game", "Get a 14 combo" }, new string[]{ "Survive 50 seconds", "Survive 80 seconds", "Survive 110 seconds", "Survive 120 seconds with only one heart", "Survive 180 seconds" }, new string[]{ "Use your Power", "Use your Power twice", "Use your Power three times", "Heal 4 times in one game", "Shield through 20 dots", "Clear 50 dots with Bomb", "Get an 11 combo while Chill is active", "Use your power five times", "Heal 8 times in one game", "Shield through 60 dots", "Connect 200 Morph dots in one game", "Clear 150 dots with Bomb" }, new string[]{ "Use a Continue", "Use two Continues" }, new string[]{ "Clear 3 tap dots in one game", "Clear 6 tap dots in one game", "Clear 150 fast dots", "Clear 100 tap dots" } };
		UnityEngine.Debug.Log("(" + this.current[0][0] + "," + this.current[0][1] + ") (" + this.current[1][0] + "," + this.current[1][1] + ") (" + this.current[2][0] + "," + this.current[2][1] + ")");
		// The overlay is spawned at y = 10 and scaled against the camera's orthographic size.
		// unlockAchievement fires its animator trigger "Go".
		this.completeOverlay = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(StateManager.overlayGO, new UnityEngine.Vector3(0, 10, 0), UnityEngine.Quaternion.identity);
		((UnityEngine.SpriteRenderer)this.completeOverlay.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = (UnityEngine.Sprite)UnityEngine.Resources.Load("Backgrounds/AchievementComplete", typeof(UnityEngine.Sprite));
		((StateManager)this.gameObject.GetComponent("StateManager")).Scale(this.completeOverlay, UnityEngine.Camera.main.orthographicSize * 0.8f, -1);
		this.completeOverlay.AddComponent(typeof(UnityEngine.Animator));
		((UnityEngine.Animator)this.completeOverlay.GetComponent(typeof(UnityEngine.Animator))).runtimeAnimatorController = (UnityEngine.RuntimeAnimatorController)UnityEngine.Resources.Load("Animations/Achievements/AchievementComplete", typeof(UnityEngine.RuntimeAnimatorController));
		AchievementManager.COMPLETED = false;
	}

	/// <summary>
	/// Categories 1 to 5 follow score, in the same order as the keys ACH_chain, ACH_time,
	/// ACH_powerup, ACH_shop and ACH_tap.
	/// </summary>
	static public int CHAIN_ACHIEVEMENTS = 1;

	static public int TIME_ACHIEVEMENTS = 2;

	static public int POWERUP_ACHIEVEMENTS = 3;

	static public int SHOP_ACHIEVEMENTS = 4;

	static public int TAP_ACHIEVEMENTS = 5;

	/// <summary>
	/// Score goals 1 to 14 match the positions in scores and strings[0]; SCORE_10k above is goal 0.
	/// </summary>
	static public int SCORE_15k_ONLY_TWO_CHAINS = 1;

	static public int SCORE_140k = 2;

	static public int SCORE_80k_ONLY_TWO_CHAINS = 3;

	static public int SCORE_100k_TOP_HALF = 4;

	static public int SCORE_150k_NO_FAST = 5;

	static public int SCORE_250k_NO_POWERS = 6;

	static public int SCORE_500k = 7;

	static public int SCORE_300k_TOP_HALF = 8;

	static public int SCORE_800k = 9;

	static public int SCORE_500k_NO_FAST = 10;

	static public int SCORE_1500k_NO_POWERS = 11;

	static public int SCORE_1m_TOP_HALF = 12;

	static public int SCORE_1m_ONLY_TWO_CHAINS = 13;

	static public int SCORE_4m = 14;

	/// <summary>
	/// Chain goal numbers; CHAIN_2_COLORS above is goal 0.
	/// </summary>
	static public int CHAIN_3_COLORS = 1;

	static public int CHAIN_8_NO_POWERS = 2;

	static public int CHAIN_9_NO_POWERS = 3;

	static public int CHAIN_10_NO_POWERS = 4;

	static public int CHAIN_3_SEVEN_COMBOS = 5;

	static public int CHAIN_3_NINE_COMBOS = 6;

	static public int CHAIN_3_COLORS_TWICE = 7;

	static public int CHAIN_12_NO_POWERS = 8;

	static public int CHAIN_6_NINE_COMBOS = 9;

	static public int CHAIN_14_COMBO = 10;

	static public int TIME_80 = 1;

	static public int TIME_110 = 2;

	static public int TIME_120_ONE_HEART = 3;

	static public int TIME_180 = 4;

	static public int POWERUP_USE_TWICE = 1;

	static public int POWERUP_USE_THREE_TIMES = 2;

	static public int POWERUP_HEAL_4 = 3;

	static public int POWERUP_SHIELD_20 = 4;

	static public int POWERUP_BOMB_50 = 5;

	static public int POWERUP_CHILL_11 = 6;

	static public int POWERUP_USE_FIVE_TIMES = 7;

	static public int POWERUP_HEAL_8 = 8;

	static public int POWERUP_SHIELD_60 = 9;

	static public int POWERUP_MORPH_200 = 10;

	static public int POWERUP_BOMB_150 = 11;

	static public int SHOP_CONTINUE_TWICE = 1;

	static public int TAP_6_TAP_DOTS = 1;

	static public int TAP_150_FAST_DOTS = 2;

	static public int TAP_100_TAP_DOTS = 3;

	/// <summary>
	/// Sum of chain lengths this game, since EVENT_CHAIN adds intparameter. At game over it is
	/// counted as dots popped.
	/// </summary>
	public int totalChains;

	/// <summary>
	/// Dots chained since the last miss. EVENT_MISS folds this into maxConsecutiveChains and then
	/// resets it.
	/// </summary>
	public int currentConsecutiveChains;

	public int maxConsecutiveChains;

	public int powerupsUsed;

	public int gameScore;

	public float gameTime;

	public int tapDotsCompleted;

	public int tapDotValueCompleted;

	public int fastDotsCompleted;

	/// <summary>
	/// Each scoreBefore field is -1 until its event first happens in a game, and then keeps the
	/// score from that moment.
	/// </summary>
	public int scoreBeforeMiss;

	public int scoreBeforePowerup;

	public int scoreBeforeFastDot;

	/// <summary>
	/// Live score when the first chain longer than two dots was made. It stays -1 while every chain
	/// has at most two dots.
	/// </summary>
	public int scoreWithTwoChains;

	public int scoreBeforeLowDot;

	public int maxColors;

	public int continues;

	/// <summary>
	/// Starts at 3 each game, drops on a miss, rises on a heal up to 3, and is refilled to 3 on a
	/// continue.
	/// </summary>
	public int hearts;

	/// <summary>
	/// Longest stretch in seconds spent on one heart, closed by a heal or a continue.
	/// lastOneHeartTime is when the open stretch began.
	/// </summary>
	public float maxTimeAtOneHeart;

	public float lastOneHeartTime;

	public int threeColorCombos;

	public int sevenPlusCombos;

	public int ninePlusCombos;

	public int longestChain;

	/// <summary>
	/// Stays -1 until it is frozen at longestChain, either on the first power use or on the first
	/// chain-goal check that passes its threshold.
	/// </summary>
	public int longestChainNoPowers;

	/// <summary>
	/// Smallest dot position seen this game, starting at 5. Once it drops below -1, the bottom-half
	/// score goals can pass only through scoreBeforeLowDot.
	/// </summary>
	public float lowestDot;

	public int heals;

	public int numShielded;

	public int numBombed;

	public int morphDots;

	public int maxMorph;

	public int chilledDots;

	public int maxChilled;

	/// <summary>
	/// Cumulative across games and persisted under ACH_tapdots and ACH_fastdots. Each is reset to 0
	/// when its cumulative goal becomes active.
	/// </summary>
	public int totalTapDotsCompleted;

	public int totalFastDotsCompleted;

	/// <summary>
	/// Placeholder until Start fills in the goal texts, indexed [category][goal].
	/// </summary>
	public string[][] strings = new string[][]{ new string[]{ "" } };

	/// <summary>
	/// Three active slots, each {category, goal}. Category -1 marks a slot with no goal left.
	/// </summary>
	public int[][] current = new int[][]{ new int[1] };

	public System.Collections.ArrayList completedStrings = new System.Collections.ArrayList();

	/// <summary>
	/// Event numbers for handleEvent's eventType. A number that matches no branch only reruns
	/// checkAchievements.
	/// </summary>
	static public int EVENT_CHAIN = 0;

	static public int EVENT_MISS = 1;

	static public int EVENT_USE_POWERUP = 2;

	static public int EVENT_GAME_OVER = 5;

	static public int EVENT_START_GAME = 6;

	static public int EVENT_COMPLETE_TAP_DOT = 7;

	static public int EVENT_FAST_DOT_HIT = 8;

	static public int EVENT_CONTINUE = 9;

	static public int EVENT_HEAL = 10;

	static public int EVENT_SHIELDED_DOT = 11;

	static public int EVENT_BOMB = 12;

	static public int EVENT_MORPH_CHAIN = 13;

	static public int EVENT_CHILLED_CHAIN = 14;

	static public int EVENT_DOT_POSITION = 15;

	/// <summary>
	/// Set by EVENT_GAME_OVER. While it is false, unlockAchievement only plays the overlay, and the
	/// time and score checks use live values.
	/// </summary>
	public bool gameover;

	/// <summary>
	/// One flag per slot, recreated by EVENT_START_GAME, so the overlay plays at most once per slot
	/// per game.
	/// </summary>
	public bool[] complete;

	public UnityEngine.GameObject completeOverlay;

	/// <summary>
	/// Cleared at the start of every check and set by any unlock call. After handleEvent returns,
	/// it tells whether any slot's goal held.
	/// </summary>
	static public bool COMPLETED = false;

	/// <summary>
	/// Counts right shifts until each mask reaches zero, which is the highest set bit position plus
	/// one: 0b111 gives 3. unlockAchievement assigns goals in order from bit 0, so for masks filled
	/// that way this equals the number of goals recorded.
	/// </summary>
	public virtual int getAchievementsUnlocked() {
		var c = 0;
		for (var j = 0; j < this.achievements.Length; j++) {
			var mask = this.achievements[j];
			for (; mask > 0; mask >>= 1) c++;
		}
		return c;
	}

	/// <summary>
	/// Category -1 marks an emptied slot and returns the closing text without indexing the tables.
	/// The two cumulative tap goals get a progress suffix, for example "Clear 150 fast dots
	/// (37/150)".
	/// </summary>
	public virtual string getString(int category, int specific) {
		if (category == -1) {
			return "More coming soon. Congrats!";
		}
		var s = this.strings[category][specific];
		if (category == AchievementManager.TAP_ACHIEVEMENTS && specific == AchievementManager.TAP_150_FAST_DOTS) {
			s += " (" + this.totalFastDotsCompleted + "/150" + ")";
		}
		else if (category == AchievementManager.TAP_ACHIEVEMENTS && specific == AchievementManager.TAP_100_TAP_DOTS) {
			s += " (" + this.totalTapDotsCompleted + "/100" + ")";
		}
		return s;
	}

	/// <summary>
	/// Text for slot 0; the next two methods do the same for slots 1 and 2.
	/// </summary>
	public virtual string getAchievement0String() {
		return this.getString(this.current[0][0], this.current[0][1]);
	}

	public virtual string getAchievement1String() {
		return this.getString(this.current[1][0], this.current[1][1]);
	}

	public virtual string getAchievement2String() {
		return this.getString(this.current[2][0], this.current[2][1]);
	}

	public virtual System.Collections.ArrayList getCompletedAchievementStrings() {
		return this.completedStrings;
	}

	/// <summary>
	/// What intparameter and floatparameter mean depends on the event. Every event, known or not,
	/// ends with checkAchievements.
	/// </summary>
	public virtual void handleEvent(int eventType, int intparameter, float floatparameter) {
		// Resets every per-game counter. The cumulative tap and fast dot totals are kept.
		if (eventType == AchievementManager.EVENT_START_GAME) {
			this.totalChains = 0;
			this.currentConsecutiveChains = 0;
			this.maxConsecutiveChains = 0;
			this.powerupsUsed = 0;
			this.gameScore = 0;
			this.gameTime = 0;
			this.tapDotValueCompleted = 0;
			this.tapDotsCompleted = 0;
			this.fastDotsCompleted = 0;
			// -1 means the event has not happened yet this game.
			this.scoreBeforePowerup = -1;
			this.scoreBeforeMiss = -1;
			this.scoreBeforeFastDot = -1;
			this.scoreWithTwoChains = -1;
			this.scoreBeforeLowDot = -1;
			this.gameover = false;
			this.complete = new bool[3];
			this.maxColors = 0;
			this.threeColorCombos = 0;
			this.sevenPlusCombos = 0;
			this.ninePlusCombos = 0;
			this.hearts = 3;
			this.maxTimeAtOneHeart = 0;
			this.lastOneHeartTime = 0;
			this.longestChain = 0;
			this.longestChainNoPowers = -1;
			// Starts above the -1 cutoff, so no dot counts as low until one is reported.
			this.lowestDot = 5;
			this.continues = 0;
			this.heals = 0;
			this.numShielded = 0;
			this.numBombed = 0;
			this.morphDots = 0;
			this.maxMorph = 0;
			this.chilledDots = 0;
			this.maxChilled = 0;
		}
		else if (eventType == AchievementManager.EVENT_CHAIN) {
			// intparameter is the chain length in dots; floatparameter is the number of colors,
			// rounded before use.
			this.totalChains += intparameter;
			this.currentConsecutiveChains += intparameter;
			this.maxConsecutiveChains = UnityEngine.Mathf.Max(this.maxConsecutiveChains, this.currentConsecutiveChains);
			this.maxColors = UnityEngine.Mathf.Max(this.maxColors, UnityEngine.Mathf.RoundToInt(floatparameter));
			if (UnityEngine.Mathf.RoundToInt(floatparameter) == 3) this.threeColorCombos++;
			this.longestChain = UnityEngine.Mathf.Max(this.longestChain, intparameter);
			if (intparameter >= 7) this.sevenPlusCombos++;
			if (intparameter >= 9) this.ninePlusCombos++;
			// The first chain longer than two reads the live score from the ScoreManager on the
			// main camera.
			if (intparameter > 2 && this.scoreWithTwoChains == -1) this.scoreWithTwoChains = (int)((ScoreManager)UnityEngine.Camera.main.GetComponent(typeof(ScoreManager))).GetScore();
		}
		else if (eventType == AchievementManager.EVENT_MISS) {
			this.hearts--;
			// Reaching one heart opens a one-heart stretch timed from floatparameter.
			if (this.hearts == 1) this.lastOneHeartTime = floatparameter;
			if (this.scoreBeforeMiss == -1) this.scoreBeforeMiss = intparameter;
			if (this.currentConsecutiveChains > this.maxConsecutiveChains) this.maxConsecutiveChains = this.currentConsecutiveChains;
			this.currentConsecutiveChains = 0;
		}
		else if (eventType == AchievementManager.EVENT_USE_POWERUP) {
			// The first power use freezes both the score and the chain length, so the no-power
			// goals compare against values from before it.
			if (this.scoreBeforePowerup == -1) this.scoreBeforePowerup = intparameter;
			if (this.longestChainNoPowers == -1) this.longestChainNoPowers = this.longestChain;
			this.powerupsUsed++;
		}
		else if (eventType == AchievementManager.EVENT_COMPLETE_TAP_DOT) {
			this.tapDotValueCompleted += intparameter;
			this.tapDotsCompleted++;
			this.totalTapDotsCompleted++;
			// The cumulative count is written on every hit, so progress survives leaving mid-game.
			PlayerPrefsManager.setValue("ACH_tapdots", this.totalTapDotsCompleted);
		}
		else if (eventType == AchievementManager.EVENT_FAST_DOT_HIT) {
			this.fastDotsCompleted++;
			this.totalFastDotsCompleted++;
			if (this.scoreBeforeFastDot == -1) this.scoreBeforeFastDot = intparameter;
			PlayerPrefsManager.setValue("ACH_fastdots", this.totalFastDotsCompleted);
		}
		else if (eventType == AchievementManager.EVENT_GAME_OVER) {
			UnityEngine.Debug.Log("Achieve game over");
			// This save runs before gameover is set. Masks change only when the check below runs
			// with gameover true, and unlockAchievement saves again then.
			this.saveAchievements();
			this.gameScore = intparameter;
			this.gameTime = floatparameter;
			GCManager.SubmitScore(this.gameScore);
			UnityEngine.Debug.Log("After submit score");
			// Personal bests are written only when beaten, comparing against stored values read
			// through PlayerPrefsManager.toInt.
			if (this.longestChain > PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("longestchain"))) PlayerPrefsManager.setValue("longestchain", this.longestChain);
			if (UnityEngine.Mathf.RoundToInt(this.gameTime) > PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("longestgame"))) PlayerPrefsManager.setValue("longestgame", UnityEngine.Mathf.RoundToInt(this.gameTime));
			if (this.gameScore > PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("hiscore"))) PlayerPrefsManager.setValue("hiscore", this.gameScore);
			InventoryManager.Increment("totaltimeplayed", UnityEngine.Mathf.RoundToInt(this.gameTime));
			var dotsPopped = this.totalChains;
			// Currency is 1.6 per dot, rounded: 125 dots gives 200.
			var currencyEarned = UnityEngine.Mathf.RoundToInt(1.6f * dotsPopped);
			InventoryManager.Increment("totalcurrencyearned", currencyEarned);
			InventoryManager.Increment("totaldotspopped", dotsPopped);
			InventoryManager.Increment("Currency", currencyEarned);
			// Set last, so the trailing checkAchievements call is the one that records unlocks.
			this.gameover = true;
			UnityEngine.Debug.Log("Gameover = true");
		}
		else if (eventType == AchievementManager.EVENT_CONTINUE) {
			this.continues++;
			// Closes the one-heart stretch that the last miss ended before hearts are refilled.
			if (this.hearts < 1) this.maxTimeAtOneHeart = UnityEngine.Mathf.Max(this.maxTimeAtOneHeart, floatparameter - this.lastOneHeartTime);
			this.hearts = 3;
		}
		else if (eventType == AchievementManager.EVENT_HEAL) {
			// At one heart, a heal closes the stretch. One heart from 40 s with a heal at 170 s
			// gives 130 s, enough for TIME_120_ONE_HEART.
			if (this.hearts == 1) this.maxTimeAtOneHeart = UnityEngine.Mathf.Max(this.maxTimeAtOneHeart, floatparameter - this.lastOneHeartTime);
			// The heal count rises even when hearts are already full.
			if (this.hearts < 3) this.hearts++;
			this.heals++;
		}
		else if (eventType == AchievementManager.EVENT_SHIELDED_DOT) this.numShielded++;
		else if (eventType == AchievementManager.EVENT_BOMB) this.numBombed += intparameter;
		else if (eventType == AchievementManager.EVENT_MORPH_CHAIN) {
			this.morphDots += intparameter;
			this.maxMorph = UnityEngine.Mathf.Max(intparameter, this.maxMorph);
		}
		else if (eventType == AchievementManager.EVENT_CHILLED_CHAIN) {
			this.chilledDots += intparameter;
			this.maxChilled = UnityEngine.Mathf.Max(intparameter, this.maxChilled);
		}
		else if (eventType == AchievementManager.EVENT_DOT_POSITION) {
			this.lowestDot = UnityEngine.Mathf.Min(this.lowestDot, floatparameter);
			// The first position below -1 captures the live score at that moment.
			if (!(this.lowestDot >= -1) && this.scoreBeforeLowDot == -1) this.scoreBeforeLowDot = (int)((ScoreManager)UnityEngine.Camera.main.GetComponent(typeof(ScoreManager))).GetScore();
		}
		this.checkAchievements();
	}

	/// <summary>
	/// Tests each of the three slots on its own. Score and time goals compare live values during
	/// play and final values after game over.
	/// </summary>
	public virtual void checkAchievements() {
		AchievementManager.COMPLETED = false;
		for (var i = 0; i < this.current.Length; i++) {
			var category = this.current[i][0];
			var specific = this.current[i][1];
			if (category == AchievementManager.TIME_ACHIEVEMENTS) {
				float elapsed;
				// gameTime stays 0 until game over, so during play the live elapsed time from
				// ComboManager is used.
				if (this.gameover) elapsed = this.gameTime;
				else elapsed = ((ComboManager)UnityEngine.Camera.main.GetComponent("ComboManager")).getElapsed();
				// With TIME_80 during play, an elapsed time of 81 passes through the second
				// clause. After game over only gameTime > 80 counts.
				if (this.gameTime > this.times[specific] || !this.gameover && !(elapsed <= this.times[specific])) {
					if (specific == AchievementManager.TIME_120_ONE_HEART && !(this.maxTimeAtOneHeart < 120)) this.unlockAchievement(i);
					else if (specific != AchievementManager.TIME_120_ONE_HEART) this.unlockAchievement(i);
				}
			}
			else if (category == AchievementManager.SCORE_ACHIEVEMENTS) {
				// Mid-game the live score must strictly exceed the threshold; at game over the
				// final score may equal it.
				if (this.gameScore >= this.scores[specific] || !this.gameover && !(((ScoreManager)UnityEngine.Camera.main.GetComponent("ScoreManager")).GetScore() <= this.scores[specific])) {
					if (specific == AchievementManager.SCORE_150k_NO_FAST) {
						// No-fast and no-power goals pass if the event never happened, or happened
						// at or after the threshold score.
						if (this.scoreBeforeFastDot >= 150000 || this.fastDotsCompleted == 0) this.unlockAchievement(i);
					}
					else if (specific == AchievementManager.SCORE_500k_NO_FAST) {
						if (this.scoreBeforeFastDot >= 500000 || this.fastDotsCompleted == 0) this.unlockAchievement(i);
					}
					else if (specific == AchievementManager.SCORE_250k_NO_POWERS) {
						if (this.scoreBeforePowerup >= 250000 || this.powerupsUsed == 0) this.unlockAchievement(i);
					}
					else if (specific == AchievementManager.SCORE_1500k_NO_POWERS) {
						if (this.scoreBeforePowerup >= 1500000 || this.powerupsUsed == 0) this.unlockAchievement(i);
					}
					else if (specific == AchievementManager.SCORE_15k_ONLY_TWO_CHAINS || specific == AchievementManager.SCORE_80k_ONLY_TWO_CHAINS || specific == AchievementManager.SCORE_1m_ONLY_TWO_CHAINS) {
						// Passes if no chain exceeded two dots, or if the score at the first
						// longer chain had already reached the threshold.
						if (this.longestChain == 2 || this.scoreWithTwoChains >= this.scores[specific]) this.unlockAchievement(i);
					}
					else if (specific == AchievementManager.SCORE_100k_TOP_HALF || specific == AchievementManager.SCORE_300k_TOP_HALF || specific == AchievementManager.SCORE_1m_TOP_HALF) {
						// lowestDot > -1 means no dot went low this game.
						if (this.lowestDot > -1 || this.scoreBeforeLowDot >= this.scores[specific]) this.unlockAchievement(i);
					}
					else this.unlockAchievement(i);
					continue;
				}
			}
			else if (category == AchievementManager.CHAIN_ACHIEVEMENTS && this.longestChain >= this.chains[specific]) {
				// Chain goals get here only once longestChain reaches chains[specific]. Without a
				// power used, the no-power length freezes now; for CHAIN_10 that is the first
				// check with longestChain >= 10.
				if (this.longestChainNoPowers == -1) this.longestChainNoPowers = this.longestChain;
				// Color goals have chains entries of 0, so only maxColors decides them.
				if (specific == AchievementManager.CHAIN_2_COLORS && this.maxColors >= 2 || specific == AchievementManager.CHAIN_3_COLORS && this.maxColors >= 3) this.unlockAchievement(i);
				else if (specific == AchievementManager.CHAIN_3_COLORS_TWICE && this.threeColorCombos >= 2) this.unlockAchievement(i);
				else if (specific == AchievementManager.CHAIN_8_NO_POWERS && this.longestChainNoPowers >= 8 || specific == AchievementManager.CHAIN_9_NO_POWERS && this.longestChainNoPowers >= 9 || specific == AchievementManager.CHAIN_10_NO_POWERS && this.longestChainNoPowers >= 10 || specific == AchievementManager.CHAIN_12_NO_POWERS && this.longestChainNoPowers >= 12) this.unlockAchievement(i);
				else if (specific == AchievementManager.CHAIN_3_SEVEN_COMBOS && this.sevenPlusCombos >= 3) this.unlockAchievement(i);
				else if (specific == AchievementManager.CHAIN_3_NINE_COMBOS && this.ninePlusCombos >= 3 || specific == AchievementManager.CHAIN_6_NINE_COMBOS && this.ninePlusCombos >= 6) this.unlockAchievement(i);
				else if (specific == AchievementManager.CHAIN_14_COMBO) this.unlockAchievement(i);
			}
			else if (category == AchievementManager.POWERUP_ACHIEVEMENTS) {
				// Power goals compare plain per-game counters. maxChilled is the longest single
				// chilled chain.
				if (specific == AchievementManager.POWERUP_USE) {
					if (this.powerupsUsed >= 1) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_USE_TWICE) {
					if (this.powerupsUsed >= 2) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_USE_THREE_TIMES) {
					if (this.powerupsUsed >= 3) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_HEAL_4) {
					if (this.heals >= 4) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_SHIELD_20) {
					if (this.numShielded >= 20) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_BOMB_50) {
					if (this.numBombed >= 50) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_CHILL_11) {
					if (this.maxChilled >= 11) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_USE_FIVE_TIMES) {
					if (this.powerupsUsed >= 5) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_HEAL_8) {
					if (this.heals >= 8) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_SHIELD_60) {
					if (this.numShielded >= 60) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_MORPH_200) {
					if (this.morphDots >= 200) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.POWERUP_BOMB_150) {
					if (this.numBombed >= 150) this.unlockAchievement(i);
				}
			}
			else if (category == AchievementManager.TAP_ACHIEVEMENTS) {
				if (specific == AchievementManager.TAP_3_TAP_DOTS) {
					if (this.tapDotsCompleted >= 3) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.TAP_6_TAP_DOTS) {
					if (this.tapDotsCompleted >= 6) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.TAP_150_FAST_DOTS) {
					// Uses the cumulative totals, which restart at 0 when this goal is assigned.
					if (this.totalFastDotsCompleted >= 150) this.unlockAchievement(i);
				}
				else if (specific == AchievementManager.TAP_100_TAP_DOTS && this.totalTapDotsCompleted >= 100) this.unlockAchievement(i);
			}
			else if (category == AchievementManager.SHOP_ACHIEVEMENTS) {
				// Both tests run, but a given goal number can match only one.
				if (specific == AchievementManager.SHOP_CONTINUE && this.continues >= 1) this.unlockAchievement(i);
				if (specific == AchievementManager.SHOP_CONTINUE_TWICE && this.continues >= 2) this.unlockAchievement(i);
			}
		}
	}

	/// <summary>
	/// index is the slot position in current and complete.
	/// </summary>
	public virtual void unlockAchievement(int index) {
		AchievementManager.COMPLETED = true;
		var category = this.current[index][0];
		var specific = this.current[index][1];
		// The overlay plays only on the slot's first unlock this game, even though the check
		// repeats after every event.
		if (!this.complete[index]) {
			((UnityEngine.Animator)this.completeOverlay.GetComponent(typeof(UnityEngine.Animator))).SetTrigger("Go");
			this.complete[index] = true;
		}
		// Mid-game unlocks stop here. Recording and slot rotation happen only on the check that
		// EVENT_GAME_OVER triggers.
		if (!gameover) return;
		GCManager.SubmitAchievement(this.achievementids[category][specific]);
		lastunlocked++;
		// Sets the goal's bit, so goal 2 ORs in 4; & 31 keeps the shift within an int.
		this.achievements[category] |= (1 << (specific & 31));
		// The slot is emptied before the search, so its own category becomes a candidate again.
		this.current[index][0] = -1;
		this.current[index][1] = -1;
		var tempCategory = -1;
		var tempSpecific = 999f;
		// Starts above any ratio (at most 1), so the first candidate always wins. Later candidates
		// replace it only with a strictly smaller ratio, so ties go to the lower category index.
		var softest = 101f;
		for (var i = 0; i < this.achievements.Length; i++) {
			var found = false;
			// Skips categories held by the other slots. With six categories and at most two held,
			// at least four remain, so a category is always chosen.
			for (var j = 0; j < 3; j++) {
				if (this.current[j][0] == i) found = true;
			}
			if (!found) {
				var mask = this.achievements[i];
				var achieved = 0;
				// The number of goals done, highest bit position plus one, is also the number of
				// the next goal.
				for (; mask > 0; mask >>= 1) achieved++;
				// Example: score 2/15 = 0.13, shop 1/2 = 0.5, tap 0/4 = 0. Tap wins and is given
				// goal 0.
				if (achieved * 1.0f / this.strings[i].Length >= softest) continue;
				tempSpecific = achieved;
				softest = achieved * 1.0f / this.strings[i].Length;
				tempCategory = i;
			}
		}
		// A fully done category gives tempSpecific equal to its goal count, which leaves the slot
		// at -1.
		if (tempSpecific < this.strings[tempCategory].Length) {
			this.current[index][0] = tempCategory;
			this.current[index][1] = (int)tempSpecific;
			// A newly assigned cumulative goal counts from zero, both in memory and in
			// PlayerPrefs.
			if (tempCategory == AchievementManager.TAP_ACHIEVEMENTS && tempSpecific == AchievementManager.TAP_100_TAP_DOTS) {
				PlayerPrefsManager.setValue("ACH_tapdots", 0);
				this.totalTapDotsCompleted = 0;
			}
			else if (tempCategory == AchievementManager.TAP_ACHIEVEMENTS && tempSpecific == AchievementManager.TAP_150_FAST_DOTS) {
				this.totalFastDotsCompleted = 0;
				PlayerPrefsManager.setValue("ACH_fastdots", 0);
			}
		}
		this.saveAchievements();
	}

	/// <summary>
	/// Each slot is packed as category &lt;&lt; 16 | goal, so (5, 2) becomes 327682 and an empty
	/// slot (-1, -1) becomes -1.
	/// </summary>
	public virtual void saveAchievements() {
		PlayerPrefsManager.setValue("ACH_score", this.achievements[0]);
		PlayerPrefsManager.setValue("ACH_chain", this.achievements[1]);
		PlayerPrefsManager.setValue("ACH_time", this.achievements[2]);
		PlayerPrefsManager.setValue("ACH_powerup", this.achievements[3]);
		PlayerPrefsManager.setValue("ACH_shop", this.achievements[4]);
		PlayerPrefsManager.setValue("ACH_tap", this.achievements[5]);
		PlayerPrefsManager.setValue("ACH_cur0", (this.current[0][0] << 16) | this.current[0][1]);
		PlayerPrefsManager.setValue("ACH_cur1", (this.current[1][0] << 16) | this.current[1][1]);
		PlayerPrefsManager.setValue("ACH_cur2", (this.current[2][0] << 16) | this.current[2][1]);
	}

	/// <summary>
	/// Returns false and changes nothing when ACH_score is absent.
	/// </summary>
	public virtual bool loadAchievements() {
		if (!UnityEngine.PlayerPrefs.HasKey("ACH_score")) return false;
		this.score = (int)PlayerPrefsManager.getValue("ACH_score");
		this.time = (int)PlayerPrefsManager.getValue("ACH_time");
		this.chain = (int)PlayerPrefsManager.getValue("ACH_chain");
		this.powerup = (int)PlayerPrefsManager.getValue("ACH_powerup");
		this.shop = (int)PlayerPrefsManager.getValue("ACH_shop");
		this.tap = (int)PlayerPrefsManager.getValue("ACH_tap");
		this.totalTapDotsCompleted = (int)PlayerPrefsManager.getValue("ACH_tapdots");
		this.totalFastDotsCompleted = (int)PlayerPrefsManager.getValue("ACH_fastdots");
		this.current = new int[][]{ new int[2], new int[2], new int[2] };
		var slot = (int)PlayerPrefsManager.getValue("ACH_cur0");
		// The low 16 bits give the goal and the arithmetic right shift restores the category:
		// 327682 gives goal 2 and category 5. A stored -1 gives goal 65535 and category -1, which
		// getString and the checks treat as empty.
		this.current[0][1] = slot & ((1 << 16) - 1);
		this.current[0][0] = slot >> 16;
		slot = (int)PlayerPrefsManager.getValue("ACH_cur1");
		this.current[1][1] = slot & ((1 << 16) - 1);
		this.current[1][0] = slot >> 16;
		slot = (int)PlayerPrefsManager.getValue("ACH_cur2");
		this.current[2][1] = slot & ((1 << 16) - 1);
		this.current[2][0] = slot >> 16;
		return true;
	}

	/// <summary>
	/// Total dots chained this game.
	/// </summary>
	public virtual int getChains() {
		return this.totalChains;
	}

	public virtual void Update() {
	}

	public virtual void Main() {
	}

	/// <summary>
	/// Parallel to strings and indexed [category][goal]; the ids are passed to
	/// GCManager.SubmitAchievement.
	/// </summary>
	public string[][] achievementids = new string[][]{new string[]{"score.1","Score_2","Score_3","Score_4","Score_5","Score_6","Score_7","Score_8","Score_9","Score_10","Score_11","Score_12","Score_13","Score_14","Score_15"},new string[]{"Combo_1","Combo_2","Combo_3","Combo_4","Combo_5","Combo_6","Combo_7","Combo_8","Combo_9","Combo_10","Combo_11"},new string[]{"Survive_1","Survive_2","Survive_3","Survive_4","Survive_5"},new string[]{"Power_1","Power_2","Power_3","Power_4","Power_5","Power_6","Power_7","Power_8","Power_9","Power_10","Power_11","Power_12"},new string[]{"Shop_1","Shop_2"},new string[]{"Tap_1","Tap_2","Tap_3","Tap_4"}};

	/// <summary>
	/// Zeroed in Start and incremented on every recorded unlock.
	/// </summary>
	public int lastunlocked = 0;
}
