/*
 * Runs one round of a dot-chaining game as a Unity component. Start builds the HUD, hearts, trace
 * line and helper managers. Update then spawns dots on a frame countdown, turns mouse or
 * first-touch input into world coordinates, draws a trace that falls with the dots, fades combo
 * labels and calls CheckMouseUp. Dots report touches through DotSelected, which grows the chain in
 * toucheddots and sets activecolor, and releasing the input pops and scores that chain. When
 * health reaches zero, ChangeHealth starts GameOver, which pops the remaining dots and offers a
 * timed paid continue; without a continue it records stats and destroys this component, whose
 * OnDestroy tears down what Start created.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameScript : MonoBehaviour
{
public GameObject dot;
public float DOT_RADIUS;
/// <summary>
/// Spawned dot GameObjects, added by Spawn and destroyed by OnDestroy. DotScripts gets each dot's
/// DotBehavior at the same time, but DestroyDots prunes only DotScripts, so the two lists can
/// differ in length afterwards.
/// </summary>
public ArrayList DotList;
public ArrayList DotScripts;
/// <summary>
/// Five bins of live-dot counts, filled by UpdateColorCount. Bins 0-2 hold color values 0-2, and
/// bins 3 and 4 hold color values 100 and 101. Spawn reads a count of exactly 1 to steer new dots
/// toward that color.
/// </summary>
public int[] ColorCount;
public float spawnrate;
public float spawntimer;
public ComboManager combomanager;
public StateManager statemanager;
public PowerupManager powerupmanager;
public ScoreManager scoremanager;
public AchievementManager achievementmanager;
public SoundManager soundmanager;
public GameObject pausebutton;
public Sprite[] pausesprites;
public bool paused;
public ButtonBehavior pausebehavior;
public LineRenderer traceRenderer;
/// <summary>
/// Number of points in the current trace. It is kept equal to the renderer's vertex count and to
/// the number of entries in tracePositions.
/// </summary>
public int traceLength;
/// <summary>
/// Frames left until the next trace point is sampled. It is reset to TRACE_RATE after each sample.
/// </summary>
public int traceTime;
public int TRACE_RATE;
public ArrayList tracePositions;
public int MAX_TRACES;
public bool traceFall;
public Texture2D[] traceTextures;
public GameObject LRObject;
public int dottracecount;
public int dotspopped;
public Vector3 lastdotpos;
public float x;
public float y;
/// <summary>
/// Color of the chain being built, or -1 when no chain is in progress. CheckMouseUp resets it to -1
/// on release.
/// </summary>
public int activecolor;
/// <summary>
/// Dots in the current chain, in touch order. DotSelected rejects a dot that is already in it, and
/// CheckMouseUp pops every dot in it and then empties it.
/// </summary>
public ArrayList toucheddots;
public ArrayList touchedscripts;
/// <summary>
/// Chain-length labels still fading out. Update removes each one once its alpha reaches 0.
/// </summary>
public ArrayList comboText;
public Vector3 comboPos;
public int MAX_HEALTH;
public int health;
public GameObject[] healthparents;
public GameObject[] healthbar;
public Sprite[] healthsprites;
public Vector3 healthscale;
public GameObject sky;
public GameObject clouds;
public GameObject stars;
/// <summary>
/// Shared loop counter used by Spawn, ChangeHealth, GameOver and Update. It is safe to share
/// because none of those loops yields while it is running.
/// </summary>
public int i;
public bool gameBegun;
public GameObject continueOverlay;
public GameObject continuebar;
public GameObject continuebutton;
public Sprite[] continuebuttonSprites;
/// <summary>
/// Continues bought this round. It indexes continuebuttonSprites and sets the continue price, and
/// GameOver stops offering continues once it reaches 8.
/// </summary>
public int continues;
public GameObject text;
public int CONTINUE_TIME;
/// <summary>
/// Fixed-update ticks left on the continue countdown. ChangeHealth sets it to CONTINUE_TIME.
/// </summary>
public float timer;
/// <summary>
/// Full x scale of the continue bar, captured in Start. GameOver shrinks the bar from this width as
/// timer runs down.
/// </summary>
public float continuescale;
[System.NonSerialized]
public static float START_TIME;
public bool restarted;
/// <summary>
/// Current animation clip state lengths of the sky, clouds and stars, recorded by ChangeHealth when
/// health reaches zero.
/// </summary>
public float[] scenepos;
public GameObject textobj;
public Color[] colorChoices;
public Font font;
public GameObject currentAchieveOverlay;
public bool continuescreen;
public int wrapSize;

[System.NonSerialized]
public static int TAP_TIME = 10;
[System.NonSerialized]
public static float HalfYPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.5f, 1)).y;

/// <summary>
/// Sets the lists and the constants that Start and the later methods read, such as the dot radius,
/// the spawn rate in frames, MAX_HEALTH, the continue time in ticks and the word-wrap width. Start
/// resets the trace, health and timers itself.
/// </summary>
public GameScript() {
	DOT_RADIUS = 0.22f;
	DotList = new ArrayList();
	DotScripts = new ArrayList();
	spawnrate = 60f;
	tracePositions = new ArrayList();
	activecolor = -1;
	toucheddots = new ArrayList();
	touchedscripts = new ArrayList();
	comboText = new ArrayList();
	MAX_HEALTH = 3;
	CONTINUE_TIME = 180;
	wrapSize = 25;
}

// Use this for initialization
public virtual IEnumerator Start () {
	continuescreen = false;
	comboPos = new Vector3(100, 100, 1);
	// Seven label colors. DotSelected indexes them by the chain's color, mapping values 100-199 to
	// 4 and up and mapping 200 to 6.
	colorChoices = new Color[]{new Color(1, 0x31/255f, 0x45/255f), new Color(0xFF/255f, 0xCC/255f, 0x46/255f), new Color(0x16/255f, 0x59/255f, 0xDB/255f), new Color(0xB8/255f, 0x4b/255f, 0xFF/255f), new Color(1, 0x7a/255f, 0x25/255f), new Color(0x50/255f, 0xe9/255f, 0), new Color(0xFF/255f, 0x33/255f, 0xe1/255f)};
	font = Resources.Load("Fonts/FantasticParty") as Font;
	
	if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
		FlurryAgent.Instance.logEvent("Played a game with rank " + PlayerPrefsManager.getValue("ActivePowerupLevel") + " " + PlayerPrefsManager.getValue("ActivePowerup"));
	}
	
	LRObject = Resources.Load("LRObject") as GameObject;
	// The trace is a fresh instance of the LineRenderer component from the loaded prefab.
	// OnDestroy destroys its GameObject.
	traceRenderer = Instantiate(LRObject.GetComponent("LineRenderer"), new Vector3(0, 0, 0), Quaternion.identity) as LineRenderer;
	
	DotBehavior.spawnColor = -1;
	dot = Resources.Load("Dot") as GameObject;
	// Five bins, matching the indices UpdateColorCount produces for colors 0-2, 100 and 101.
	ColorCount = new int[5];
	// ComboManager, PowerupManager and ScoreManager are added as new components on each Start and
	// destroyed in OnDestroy. StateManager, SoundManager and AchievementManager must already be on
	// this GameObject.
	combomanager = gameObject.AddComponent("ComboManager") as ComboManager;
	statemanager = gameObject.GetComponent("StateManager") as StateManager;
	powerupmanager = gameObject.AddComponent("PowerupManager") as PowerupManager;
	scoremanager = gameObject.AddComponent("ScoreManager") as ScoreManager;
	soundmanager = gameObject.GetComponent("SoundManager") as SoundManager;
	achievementmanager = gameObject.GetComponent("AchievementManager") as AchievementManager;
	achievementmanager.handleEvent(AchievementManager.EVENT_START_GAME, 0, 0);
	soundmanager.StopMusic("MenuSong");
	soundmanager.PlayMusic("IngameSong");
	pausesprites = new Sprite[]{Resources.Load("Buttons/PauseButton1", typeof(Sprite)) as Sprite, Resources.Load("Buttons/PauseButton2", typeof(Sprite)) as Sprite};
	pausebutton = StateManager.buttonGO;
	pausebutton = Instantiate(pausebutton, Camera.main.ViewportToWorldPoint(new Vector3(0.06f, 0.965f, 1)), Quaternion.identity) as GameObject;
	(pausebutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = pausesprites[0];
	statemanager.Scale(pausebutton, -1, Camera.main.orthographicSize * 0.05f);
	pausebehavior = pausebutton.GetComponent("ButtonBehavior") as ButtonBehavior;
	// Waits for the end of the first frame before enlarging the pause button's collider by 5%, so
	// the size read here is the one in effect after Scale.
	yield return new WaitForEndOfFrame();
	(pausebutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size = (pausebutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size * 1.05f;
	// The first spawn delay in frames uses the same formula as Update but without the 10-frame
	// floor.
	spawntimer = spawnrate * (1 - combomanager.getFall() * 15);
	paused = false;
	traceTextures = new Texture2D[]{Resources.Load("Trace/RedTrace") as Texture2D, Resources.Load("Trace/YellowTrace") as Texture2D, Resources.Load("Trace/BlueTrace") as Texture2D, Resources.Load("Trace/RainbowTrace") as Texture2D, Resources.Load("Trace/TraceBlack") as Texture2D};
	
	traceRenderer.renderer.material.mainTexture = traceTextures[(int)traceColor.erase];
	traceRenderer.useWorldSpace = false;
	traceLength = 0;
	traceRenderer.SetWidth(0.2f, 0.2f);
	// Render queue 4000 draws the trace after the default geometry and transparent queues.
	traceRenderer.renderer.material.renderQueue = 4000;
	TRACE_RATE = 2;
	traceTime = TRACE_RATE;
	MAX_TRACES = 70;
	traceFall = false;
	dottracecount = 0;
	traceRenderer.renderer.sortingLayerName = "Foreground";
	health = MAX_HEALTH;
	healthsprites = new Sprite[]{Resources.Load("Health Bar/Heart1", typeof(Sprite)) as Sprite, Resources.Load("Health Bar/Heart1", typeof(Sprite)) as Sprite, Resources.Load("Health Bar/Heart1", typeof(Sprite)) as Sprite};
	healthparents = new GameObject[]{Resources.Load("HeartParent") as GameObject, Resources.Load("HeartParent") as GameObject, Resources.Load("HeartParent") as GameObject};
	healthparents = new GameObject[]{Instantiate(healthparents[0], Camera.main.ViewportToWorldPoint(new Vector3(0.08f, 0.04f, 1)), Quaternion.identity) as GameObject, Instantiate(healthparents[1], Camera.main.ViewportToWorldPoint(new Vector3(0.16f, 0.04f, 1)), Quaternion.identity) as GameObject, Instantiate(healthparents[2], Camera.main.ViewportToWorldPoint(new Vector3(0.24f, 0.04f, 1)), Quaternion.identity) as GameObject};
	healthbar = new GameObject[]{(healthparents[0].transform.Find("Heart")).gameObject, (healthparents[1].transform.Find("Heart")).gameObject, (healthparents[2].transform.Find("Heart")).gameObject};
	// The loop body only sets the sorting layer; the increment clause does the rest for each
	// heart. It sets the sprite and sorting order, stores the parent's scale in healthscale before
	// enlarging it by 1.25, and then advances i. Heals in ChangeHealth and GameOver restore
	// parents to healthscale * 1.25.
	for (int i = 0; i < 3; (healthbar[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = healthsprites[i], (healthbar[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 2, healthscale = healthbar[i].transform.parent.localScale, healthbar[i].transform.parent.localScale = healthbar[i].transform.parent.localScale * 1.25f, i++) (healthbar[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingLayerName = "UI";
	
	sky = statemanager.GetSky();
	clouds = statemanager.GetClouds();
	stars = statemanager.GetStars();
	(sky.GetComponent(typeof(Animator)) as Animator).speed = 1;
	(clouds.GetComponent(typeof(Animator)) as Animator).speed = 1;
	(stars.GetComponent(typeof(Animator)) as Animator).speed = 1;
	(clouds.GetComponent(typeof(Animator)) as Animator).SetTrigger("Start");
	(stars.GetComponent(typeof(Animator)) as Animator).SetTrigger("Start");
	(sky.GetComponent(typeof(Animator)) as Animator).SetTrigger("Start");
	(stars.GetComponent(typeof(Animator)) as Animator).ResetTrigger("End");
	(sky.GetComponent(typeof(Animator)) as Animator).ResetTrigger("Stationary");
	(clouds.GetComponent(typeof(Animator)) as Animator).ResetTrigger("End");
	
	continueOverlay = StateManager.overlayGO;
	// The continue overlay, bar, button and text are all created at viewport (2, 2), outside the
	// visible 0-1 range. GameOver moves them into view when needed.
	continueOverlay = Instantiate(continueOverlay, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1)), Quaternion.identity) as GameObject;
	(continueOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Backgrounds/BlankOverlay", typeof(Sprite)) as Sprite;
	statemanager.Scale(continueOverlay, Camera.main.orthographicSize * 0.6f, Camera.main.orthographicSize * 0.35f);
	continuebar = StateManager.overlayGO;
	continuebar = Instantiate(continuebar, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity) as GameObject;
	(continuebar.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Continue/ContinueBar", typeof(Sprite)) as Sprite;
	statemanager.Scale(continuebar, Camera.main.orthographicSize * 0.5f, Camera.main.orthographicSize * 0.04f);
	(continuebar.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 5;
	continuebuttonSprites = new Sprite[]{Resources.Load("Backgrounds/Shop/500Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/1000Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/2000Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/4000Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/8000Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/16000Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/32000Currency", typeof(Sprite)) as Sprite, Resources.Load("Backgrounds/Shop/64000Currency", typeof(Sprite)) as Sprite};
	continuebutton = StateManager.buttonGO;
	continuebutton = Instantiate(continuebutton, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity) as GameObject;
	(continuebutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = continuebuttonSprites[0];
	statemanager.Scale(continuebutton, -1, Camera.main.orthographicSize * 0.1f);
	(continuebutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 6;
	// Read after Scale so it holds the full on-screen bar width that GameOver shrinks.
	continuescale = continuebar.transform.localScale.x;
	continues = 0;
	text = StateManager.overlayGO;
	text = Instantiate(text, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity) as GameObject;
	(text.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Continue/ContinueText", typeof(Sprite)) as Sprite;
	statemanager.Scale(text, Camera.main.orthographicSize * 0.45f, -1);
	(text.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 5;
	timer = 0;
	dotspopped = 0;
	// Static, so CanTapDotsSpawn measures from the most recent Start, including one run by
	// Restart.
	START_TIME = Time.time;
	restarted = false;
	scenepos = new float[3];
	textobj = Resources.Load("Text") as GameObject;
	currentAchieveOverlay = Instantiate(Resources.Load("CurrentAchieve"), Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 2, 1)), Quaternion.identity) as GameObject;
	TextMesh tempmesh = (currentAchieveOverlay.transform.Find("multiplytext")).gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	tempmesh.renderer.sortingLayerName = "UI";
	tempmesh.renderer.sortingOrder = 4;
	tempmesh = (currentAchieveOverlay.transform.Find("xtext")).gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	tempmesh.renderer.sortingLayerName = "UI";
	tempmesh.renderer.sortingOrder = 4;
	// Shows one more than the unlocked count, so 2 unlocked achievements display "x3".
	tempmesh.text = "x" + (achievementmanager.getAchievementsUnlocked() + 1);
	tempmesh = (currentAchieveOverlay.transform.Find("Objective")).gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	tempmesh.renderer.sortingLayerName = "UI";
	tempmesh.renderer.sortingOrder = 4;
	tempmesh = (currentAchieveOverlay.transform.Find("Achievement1")).gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	tempmesh.renderer.sortingLayerName = "UI";
	tempmesh.renderer.sortingOrder = 4;
	tempmesh.text = WordWrap.ProcessString(achievementmanager.getAchievement0String(), wrapSize);
	tempmesh = (currentAchieveOverlay.transform.Find("Achievement2")).gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	tempmesh.renderer.sortingLayerName = "UI";
	tempmesh.renderer.sortingOrder = 4;
	tempmesh.text = WordWrap.ProcessString(achievementmanager.getAchievement1String(), wrapSize);
	tempmesh = (currentAchieveOverlay.transform.Find("Achievement3")).gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	tempmesh.renderer.sortingLayerName = "UI";
	tempmesh.renderer.sortingOrder = 4;
	tempmesh.text = WordWrap.ProcessString(achievementmanager.getAchievement2String(), wrapSize);
	GameObject tempobj = (currentAchieveOverlay.transform.Find("RedDot")).gameObject;
	tempobj.renderer.sortingLayerName = "UI";
	tempobj.renderer.sortingOrder = 4;
	tempobj = (currentAchieveOverlay.transform.Find("YellowDot")).gameObject;
	tempobj.renderer.sortingLayerName = "UI";
	tempobj.renderer.sortingOrder = 4;
	tempobj = (currentAchieveOverlay.transform.Find("BlueDot")).gameObject;
	tempobj.renderer.sortingLayerName = "UI";
	tempobj.renderer.sortingOrder = 4;
	// object.Equals compares against a boxed int, so this matches only when the stored value is an
	// int 1. Resetting the value to 0 stops later Starts from replaying the intro animation.
	if (object.Equals(PlayerPrefsManager.getValue("FromMenu"), 1)) {
		(currentAchieveOverlay.GetComponent(typeof(Animator)) as Animator).SetTrigger("Start");
		PlayerPrefsManager.setValue("FromMenu", 0);
	}
}

/// <summary>
/// Returns true only when d was added to the chain. Dots with color 100 or 101 are scored at once
/// by the first block, and they never join a chain unless they are color 200, which they are not,
/// so they return false.
/// </summary>
public virtual bool DotSelected(DotBehavior d) {
	int updated = 0;
	int multiplier = 0;
	int score = 0;
	// Color 101 gives 500 points and fullness 10, and color 100 gives 200 points and fullness 4.
	// Any other color leaves score at 0 and skips the block.
	if (d.GetColor() == 101) {
		score = 500;
		multiplier = 10;
	} else if (d.GetColor() == 100) {
		score = 200;
		multiplier = 4;
	}
	if (score != 0) {
		powerupmanager.UpdateFullness(multiplier);
		if (scoremanager != null) {
			scoremanager.UpdateScore(score, d.GetColor(), d.gameObject.renderer.transform.position);
		}
		if (achievementmanager != null) {
			achievementmanager.handleEvent(AchievementManager.EVENT_CHAIN, 1, 0);
			if (d.GetColor() == 101) {
				achievementmanager.handleEvent(AchievementManager.EVENT_COMPLETE_TAP_DOT, d.totalTaps, 0);
			} else if (d.GetColor() == 100) {
				achievementmanager.handleEvent(AchievementManager.EVENT_FAST_DOT_HIT, (int)scoremanager.GetScore(), 0);
			}
		}
		dotspopped++;
	}
	if (toucheddots.Contains(d)) return false;
	// A dot joins when its color is below 100 and the chain is empty or in color 3 or 200, or the
	// dot matches activecolor, or the dot is color 3. A color 200 dot joins whatever the active
	// color is.
	if ((activecolor == -1 || activecolor == 3 || activecolor == 200 || activecolor == d.GetColor() || d.GetColor() == 3 || d.GetColor() == 200) && d.GetColor() < 100 || d.GetColor() == 200) {
		toucheddots.Add(d);
		if (Input.GetMouseButton(0)) {
			int index = 0;
			// The connect sound steps up with chain length: counts 1 to 12 give indices 0 to 11,
			// and longer chains stay at 11.
			if (toucheddots.Count >= 13) index = 11;
			else index = toucheddots.Count - 1;
			soundmanager.PlaySound("DotConnect", index);
		}
		// Each accepted dot overwrites activecolor. After a wild dot of color 3 or 200, the next
		// dot therefore has to match that dot's own color or be wild itself.
		activecolor = d.GetColor();
		if (d.GetColor() == 3) {
			if (Input.GetMouseButton(0)) traceRenderer.SetWidth(0.2f, 0.35f);
		}
		int colorIndex = activecolor;
		// Maps chain colors into colorChoices. For example, 100 becomes 4, 101 becomes 5, 200
		// becomes 6, and 0-99 are used as they are.
		if (colorIndex >= 100 && colorIndex < 200) colorIndex -= 96; else if (colorIndex == 200) colorIndex = 6;
		if (achievementmanager != null) {
			// From the sixth dot on, each accepted dot spawns a label such as "6x" at the last
			// touch position, and Update fades it out.
			if (toucheddots.Count >= 6) {
				GameObject tempobj = Instantiate(textobj, comboPos, Quaternion.identity) as GameObject;
				TextMesh temptext = tempobj.GetComponent(typeof(TextMesh)) as TextMesh;
				temptext.font = font;
				temptext.fontSize = 50;
				tempobj.renderer.sortingLayerName = "UI";
				tempobj.renderer.sortingOrder = 1;
				temptext.renderer.sortingLayerName = "UI";
				temptext.renderer.sortingOrder = 1;
				temptext.anchor = TextAnchor.UpperRight;
				temptext.alignment = TextAlignment.Right;
				temptext.color = colorChoices[colorIndex];
				temptext.text = toucheddots.Count + "x";
				tempobj.transform.localScale = new Vector3(0.1f, 0.1f, 1);
				comboText.Add(tempobj);
			}
		}
		updated = 1;
	}
	return updated != 0;
}
/// <summary>
/// Adds amt to the bin for color c and floors the bin at 0. Color 3, negative colors and values of
/// 200 or more are ignored. Values from 100 up map to c - 97, so 100 goes to bin 3 and 101 to bin
/// 4.
/// </summary>
public virtual void UpdateColorCount(int c, int amt) {
	int index = c;
	if (c != 3 && c >= 0 && c < 200) {
		//If it's a colored ability, it goes in the next bin
		if (c >= 100) index = c - 97;
		ColorCount[index] += amt;
		if (ColorCount[index] < 0) ColorCount[index] = 0;
	}
}
/// <summary>
/// Runs every frame from Update, even while paused or dead, and does nothing while button 0 is
/// held. On release, a chain of at least 2 is popped and scored. Whatever its length, the chain is
/// then cleared and activecolor goes back to -1.
/// </summary>
public virtual void CheckMouseUp() {
	if (!Input.GetMouseButton(0)) {
		float score = 0;
		float scoreUp = 0;
		if (toucheddots.Count >= 2) {
			// Example: 4 dots give a powerup fullness of 16 and 35 * 5 * 4 = 700 points. A chain
			// of 0 or 1 leaves both at 0.
			score = 4 * toucheddots.Count;
			scoreUp = 35 * (toucheddots.Count + 1) * toucheddots.Count;
			for (int count = 0; count < toucheddots.Count; count++) (toucheddots[count] as DotBehavior).Die();
			traceRenderer.SetWidth(0.2f, 0.2f);
			if (achievementmanager != null) {
				// Each of colors 0-2 found in the chain sets its flag to 1, so the sum passed on
				// is the number of distinct basic colors, from 0 to 3.
				int[] colorCounts = new int[3];
				foreach (DotBehavior dotScript in toucheddots) {
					if (dotScript.color < 3) {
						colorCounts[dotScript.color] = 1;
					}
				}
				achievementmanager.handleEvent(AchievementManager.EVENT_CHAIN, toucheddots.Count, colorCounts[0] + colorCounts[1] + colorCounts[2]);
			}
			int random = 0;
			// A 2-dot chain picks one of four short pop sounds, and a longer chain picks one of
			// three long ones. The integer Random.Range excludes its upper bound.
			if (toucheddots.Count == 2) {
				random = Random.Range(0, 4);
				soundmanager.PlaySound("DotPopShort", random);
			} else {
				random = Random.Range(0, 3);
				soundmanager.PlaySound("DotPopLong", random);
			}
			dotspopped += toucheddots.Count;
		}
		bool morph = false;
		bool chilled = false;
		// Stops at the first dot that is either morph or chilled. If the first such dot is
		// chilled, morph stays false even when a later dot is a morph dot.
		foreach (var dot in toucheddots) {
			if ((dot as DotBehavior).morphdot) {
				morph = true;
				break;
			}
			else if ((dot as DotBehavior).powerupchilled) {
				chilled= true;
				break;
			}
		}
		if (morph) achievementmanager.handleEvent(AchievementManager.EVENT_MORPH_CHAIN, toucheddots.Count, 0);
		else if (chilled) achievementmanager.handleEvent(AchievementManager.EVENT_CHILLED_CHAIN, toucheddots.Count, 0);
		// Chains holding a morph or chilled dot give a tenth of the fullness and three quarters of
		// the points. For example, 4 dots give 1.6 fullness and RoundToInt(525) = 525 points.
		if (!morph && !chilled) powerupmanager.UpdateFullness(score);
		else powerupmanager.UpdateFullness(score * 0.1f);
		if (scoremanager != null) {
			int count = toucheddots.Count;
			if (count > 0) {
				count--;
				Vector3 pos = new Vector3();
				// Points appear at the last dot in the chain, or at (0.5, 0.5, 1) when that entry
				// is not a DotBehavior.
				if ((toucheddots[count] as DotBehavior) != null) pos = ((toucheddots[count] as DotBehavior).gameObject.renderer).transform.position; else pos = new Vector3(0.5f, 0.5f, 1);
				if (morph || chilled) scoremanager.UpdateScore(Mathf.RoundToInt(scoreUp * 0.75f), activecolor, pos);
				else scoremanager.UpdateScore(scoreUp, activecolor, pos);
			}
		}
		activecolor = -1;
		toucheddots.Clear();
		toucheddots.TrimToSize();
	}
}
public virtual bool CanTapDotsSpawn() {
	// Example: a round started at Time.time 3.0 allows tap dots from 13.0 onward, since TAP_TIME
	// is 10.
	return Time.time - START_TIME >= TAP_TIME;
}
/// <summary>
/// Picks a spot above the top of the view and spawns one dot there if no collider overlaps it.
/// After one frame it recolors the dot toward colors that have a single live dot, then counts the
/// final color in ColorCount.
/// </summary>
public virtual IEnumerator Spawn() {
	GameObject TempDot = null;
	Vector2 targetPos = new Vector2();
	// With DOT_RADIUS 0.22 the unit is 0.4125, so dots start between about 1.44 and 1.86 world
	// units above the top edge.
	float ymax = Camera.main.orthographicSize + 4.5f * DOT_RADIUS * 1.875f;
	float ymin = Camera.main.orthographicSize + 3.5f * DOT_RADIUS * 1.875f;
	// Horizontal half-range of spawn positions: half the view height minus about 2.6 dot units,
	// scaled by the aspect ratio.
	float size = (Camera.main.orthographicSize - DOT_RADIUS * 1.875f * 2 * 1.3f) * Camera.main.aspect;
	targetPos = new Vector2(Random.Range(-size, size), Random.Range(ymin, ymax));
	// The first placement is checked, then up to three more random tries are made if it overlaps
	// another collider. A dot is spawned only once a free place is found.
	int attempts = 3;
	Collider2D collisions = Physics2D.OverlapCircle(targetPos, DOT_RADIUS * 1.875f * 2 * Camera.main.aspect * 1.3f);
	while (attempts > 0 && collisions != null) {
		targetPos = new Vector2(Random.Range(-size, size), Random.Range(ymin, ymax));
		collisions = Physics2D.OverlapCircle(targetPos, DOT_RADIUS * 1.875f * 2 * Camera.main.aspect * 1.3f);
		attempts--;
	}
	if (collisions == null) {
		TempDot = (GameObject)Instantiate(dot, targetPos, Quaternion.identity);
		TempDot.transform.localScale = new Vector2(DOT_RADIUS, DOT_RADIUS);
		(TempDot.GetComponent("DotBehavior") as DotBehavior).SetCallback(this, combomanager, achievementmanager, soundmanager);
		DotList.Add(TempDot);
		DotScripts.Add((TempDot.GetComponent("DotBehavior") as DotBehavior));
		
		// Waits one frame before reading the dot's color so that its own setup has run. GetColor
		// is read only after this point.
		yield return new WaitForEndOfFrame();
		// The first of bins 0-2 holding exactly one dot gives its color to a new basic-colored
		// dot. Setting i to 3 ends the loop after that first match.
		for (i = 0; i < 3; i++)
		{ 
			if (ColorCount[i] == 1 && (TempDot.GetComponent("DotBehavior") as DotBehavior).GetColor() < 3)
			{
				(TempDot.GetComponent("DotBehavior") as DotBehavior).SetColor(i);
				i = 3;
			}
		}
		// A new dot of color 100 or 101, whose bin holds exactly one dot, is turned into color 0
		// or 1.
		for (i = 3; i < 5; i++) 
		{
			if (ColorCount[i] == 1 && (TempDot.GetComponent("DotBehavior") as DotBehavior).GetColor() == i + 97)
			{
				(TempDot.GetComponent("DotBehavior") as DotBehavior).SetColor(Random.Range(0, 2));
			}
		}
		UpdateColorCount((TempDot.GetComponent("DotBehavior") as DotBehavior).GetColor(), 1);
	}
}
/// <summary>
/// Freezes or restores game time and moves the pause button off screen or back. The powerup manager
/// receives the inverse flag, just as GameOver passes false while the continue screen is shown and
/// true on resume.
/// </summary>
public virtual void Pause(bool pause) {
	combomanager.pause(pause);
	powerupmanager.pause(!pause);
	paused = pause;
	if (pause) {
		Time.timeScale = 0;
		pausebutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
	} else {
		Time.timeScale = 1;
		pausebutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.06f, 0.965f, 1));
	}
}
public virtual bool pauseState() {
	return paused;
}
/// <summary>
/// Adds amt to health and clamps the result to 0-MAX_HEALTH, then syncs the heart animations. At 0
/// it freezes the background animators and starts GameOver.
/// </summary>
public virtual void ChangeHealth(int amt) {
	int toHeal = amt;
	health += amt;
	if (health > MAX_HEALTH) health = MAX_HEALTH;
	if (health <= 0) {
		health = 0;
		// Gives the continue countdown its full length before GameOver runs it down.
		timer = CONTINUE_TIME;
		scenepos[0] = ((sky.GetComponent(typeof(Animator)) as Animator).GetCurrentAnimationClipState(0)).Length;
		scenepos[1] = ((clouds.GetComponent(typeof(Animator)) as Animator).GetCurrentAnimationClipState(0)).Length;
		scenepos[2] = ((stars.GetComponent(typeof(Animator)) as Animator).GetCurrentAnimationClipState(0)).Length;
		(sky.GetComponent(typeof(Animator)) as Animator).speed = 0;
		(clouds.GetComponent(typeof(Animator)) as Animator).speed = 0;
		(stars.GetComponent(typeof(Animator)) as Animator).speed = 0;
		soundmanager.PlaySound("Damage", 1);
		StartCoroutine(GameOver());
	} else if (amt < 0) soundmanager.PlaySound("Damage", 0);
	// Hearts above the new health that are in Pulse go Gone. Gone hearts within health are healed,
	// at most amt of them. Example: health 3 with amt -1 leaves health 2, so the heart at index 2
	// goes Gone.
	for (i = 0; i < MAX_HEALTH; i++) {
		if (healthbar[i] != null) {
			if (i + 1 > health && (healthbar[i].GetComponent(typeof(Animator)) as Animator).GetCurrentAnimatorStateInfo(0).IsName("Pulse")) {
				(healthbar[i].GetComponent(typeof(Animator)) as Animator).SetTrigger("Gone");
			} else {
				if ((healthbar[i].GetComponent(typeof(Animator)) as Animator).GetCurrentAnimatorStateInfo(0).IsName("Gone") && toHeal > 0) {
					toHeal--;
					(healthbar[i].GetComponent(typeof(Animator)) as Animator).SetTrigger("Heal");
					(healthbar[i].GetComponent(typeof(Animator)) as Animator).ResetTrigger("Gone");
					healthbar[i].transform.parent.localScale = healthscale * 1.25f;
				}
			}
		}
	}
}
public virtual void DelaySpawn() {}
/// <summary>
/// Ends the round in place and starts a new one. It reports game over to achievements, zeroes the
/// score and clears the round's objects, then runs Start again as a coroutine.
/// </summary>
public virtual void Restart() {
	restarted = true;
	Time.timeScale = 1;
	pausebutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.06f, 0.965f, 1));
	achievementmanager.handleEvent(AchievementManager.EVENT_GAME_OVER, (int)scoremanager.GetScore(), combomanager.getElapsed());
	scoremanager.score = 0;
	// Clears the dots, hearts and UI, and empties the dot and combo text lists, before Start runs
	// again. Because restarted is set, OnDestroy does not fast-forward the sky.
	OnDestroy();
	DotList.Clear();
	DotScripts.Clear();
	comboText.Clear();
	if (sky != null) (sky.GetComponent(typeof(Animator)) as Animator).SetTrigger("Restart");
	if (clouds != null) (clouds.GetComponent(typeof(Animator)) as Animator).SetTrigger("Restart");
	if (stars != null) (stars.GetComponent(typeof(Animator)) as Animator).SetTrigger("Restart");
	StartCoroutine(Start());
}
/// <summary>
/// Pops the remaining live dots one at a time. Entries that are null or already dying are removed
/// first.
/// </summary>
public virtual IEnumerator DestroyDots() {
	bool dying = true;
	// i only advances when nothing is removed, so no entry is skipped after RemoveAt.
	for (int i = 0; i < DotScripts.Count;) {
		if (DotScripts[i] == null || (DotScripts[i] as DotBehavior).dying == dying) {
			DotScripts.RemoveAt(i);
			DotScripts.TrimToSize();
		} else {
			i++;
		}
	}
	// The dots left to pop stop dying on their own, so only the staggered pops below remove them.
	// Dots already dying finish as in play.
	for (int i = 0; i < DotScripts.Count; i++) {
		(DotScripts[i] as DotBehavior).canDie = false;
	}
	
	for (int i = 0; i < DotScripts.Count; i++) {
		DotBehavior ds = (DotScripts[i]) as DotBehavior;
		ds.Die();
		ds.canDie = true;
		if (ds != null && ds.gameObject.transform.position.y > -Camera.main.orthographicSize) {
			// Waits about 0.06 s of fixed updates after each on-screen pop. At a deltaTime of 1/60
			// that is j = 0 to 3, four waits. Dots below the view pop without any wait.
			for (int j = 0; j < 0.06f/Time.deltaTime; j++) {
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
/// <summary>
/// Called from ChangeHealth once health reaches 0. It waits for DestroyDots, then shows the
/// continue screen while fewer than 8 continues have been bought. Without a purchase before timer
/// runs out, it saves stats, destroys this component and switches to the game-over state.
/// </summary>
public virtual IEnumerator GameOver() {
	yield return StartCoroutine(DestroyDots());

	bool continuing = false;
	Vector3 barScale = continuebar.transform.localScale;
	barScale.x = continuescale;
	continuebar.transform.localScale = barScale;
	tracePositions.Clear();
	tracePositions.TrimToSize();
	if (continues < 8){
		continuescreen = true;
		powerupmanager.pause(false);
		(continuebutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = continuebuttonSprites[continues];
		continueOverlay.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.45f, 1));
		continuebar.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.472f, 1));
		continuebutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.415f, 1));
		text.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.525f, 1));
		bool rmt = false;
		while (timer > 0) {
			// The bar shrinks in proportion to the ticks left; with CONTINUE_TIME 180, at timer 90
			// it is half of continuescale.
			float contbarscale = continuescale * (timer/CONTINUE_TIME);
			barScale = continuebar.transform.localScale;
			barScale.x = contbarscale;
			continuebar.transform.localScale = barScale;
			int temp = (continuebutton.GetComponent("ButtonBehavior") as ButtonBehavior).getButtonState();
			// A push counts only if the player can afford the current continue. Otherwise the
			// countdown keeps running.
			if (temp == ButtonBehavior.BUTTON_PUSHED && InventoryManager.CanAffordUtility("Continue", continues)){
				continuescreen = false;
				
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
					// The logged price doubles with each continue: 500 for the first, 1000 for the
					// second, 4000 for the fourth.
					FlurryAgent.Instance.logEvent("Purchased a continue for " + (500 * Mathf.Pow(2, continues)));
				}
				
				health = MAX_HEALTH;
				powerupmanager.pause(true);
				for (i = 0; i < MAX_HEALTH; i++) {
					if ((healthbar[i].GetComponent(typeof(Animator)) as Animator).GetCurrentAnimatorStateInfo(0).IsName("Gone")){
						(healthbar[i].GetComponent(typeof(Animator)) as Animator).SetTrigger("Heal");
						(healthbar[i].GetComponent(typeof(Animator)) as Animator).ResetTrigger("Gone");
						healthbar[i].transform.parent.localScale = healthscale * 1.25f;
					}
				}
				Time.timeScale = 1;
				(sky.GetComponent(typeof(Animator)) as Animator).speed = 1;
				(clouds.GetComponent(typeof(Animator)) as Animator).speed = 1;
				(stars.GetComponent(typeof(Animator)) as Animator).speed = 1;
				soundmanager.PlaySound("Damage", 2);
				combomanager.Continue();
				achievementmanager.handleEvent(AchievementManager.EVENT_CONTINUE, 0, combomanager.getElapsed());
				InventoryManager.PurchaseUtility("Continue", continues);
				continues += 1;
				// Zeroing timer, followed by the decrement below, ends the countdown loop after
				// this tick.
				timer = 0;
				continuing = true;
				rmt = false;
			}
			if (!rmt) timer--;
			yield return new WaitForFixedUpdate();
		}
	}
	if (!continuing){
		statemanager.SetStats(scoremanager.GetScore(), dotspopped, achievementmanager.longestChain, combomanager.getElapsed());
		// Destroying this component triggers OnDestroy. With restarted false and health 0 there,
		// sky and clouds are fast-forwarded but stars are not.
		Destroy(this);
		statemanager.SetState(StateManager.GAME_OVER);
	} else {
		continueOverlay.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		continuebar.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		continuebutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		text.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		combomanager.ContinueResume();
	}
}
/// <summary>
/// Runs the live round only while unpaused and alive. CheckMouseUp still runs every frame.
/// </summary>
public virtual void Update() {
	if (!paused && health > 0) {
		continueOverlay.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		continuebutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		text.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
		// Adds 0.05 points each live frame, about 3 points per second at 60 frames per second.
		scoremanager.UpdateScore(0.05f, -1, new Vector3(0,0,0));
		
		// Spawns once the frame countdown reaches 0, unless a bomb is active. The countdown keeps
		// falling during a bomb, so a dot spawns on the first frame after it ends. Example: a fall
		// of 0.02 gives 60 * 0.7 = 42 frames, and falls above about 0.062 hit the 10-frame floor.
		if (spawntimer <= 0 && !powerupmanager.IsBombActive()) {
			StartCoroutine(Spawn());
			spawntimer = spawnrate * (1 - combomanager.getFall() * 15);
			if (spawntimer < 10) spawntimer = 10;
		}
		spawntimer--;
		int state = pausebehavior.getButtonState();
		if (state == ButtonBehavior.BUTTON_HELD)
			(pausebutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = pausesprites[1];
		else {
			(pausebutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = pausesprites[0];
			if (state == ButtonBehavior.BUTTON_PUSHED) {
				gameObject.AddComponent("PauseMenu");
				Pause(true);
			}
		}
		for (int i = 0; i < comboText.Count; i++) {
			TextMesh comboMesh = (comboText[i] as GameObject).GetComponent<TextMesh>();
			Color fade = comboMesh.color;
			// Alpha drops slowly until it is below 0.75 and quickly after that. From 1, that is
			// about 25 frames, then about 15 more.
			if (fade.a >= 0.75f) fade.a -= 0.01f;
			else fade.a -= 0.05f;
			comboMesh.color = fade;
			if (comboMesh.color.a <= 0) {
				Destroy(comboText[i] as Object);
				comboText.RemoveAt(i);
			}
		}
		bool mouseDown = false;
		Vector2 pos = new Vector2();
		// The mouse is read only in these editor and Windows platforms. Other platforms use the
		// first touch until its phase is Ended.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
			if (Input.GetMouseButton(0)) {
				// Converts pixels to world units around the origin: pixel 0 maps to
				// -orthographicSize and the full width maps to +orthographicSize, and x is then
				// stretched by the aspect ratio.
				x = Input.mousePosition.x * Camera.main.orthographicSize * 2/Camera.main.pixelWidth - Camera.main.orthographicSize;
				x *= Camera.main.aspect;
				y = Input.mousePosition.y * Camera.main.orthographicSize * 2/Camera.main.pixelHeight - Camera.main.orthographicSize;
				pos = Input.mousePosition;
				mouseDown = true;
			}
		} else if (Input.touchCount > 0 && (Input.GetTouch(0).phase != TouchPhase.Ended)) {
			x = Input.GetTouch(0).position.x * Camera.main.orthographicSize * 2/Camera.main.pixelWidth - Camera.main.orthographicSize;
			x *= Camera.main.aspect;
			y = Input.GetTouch(0).position.y * Camera.main.orthographicSize * 2/Camera.main.pixelHeight - Camera.main.orthographicSize;
			pos = Input.GetTouch(0).position;
			mouseDown = true;
		}
		if (mouseDown) comboPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 1));
		traceTime--;
		float tracefall = combomanager.getFall();
		// Each frame every trace point moves down by the fall rate times the time scale, so the
		// trace falls with the dots and stops while Time.timeScale is 0.
		tracefall *= -Time.timeScale;
		if (mouseDown) {
			if (activecolor > -1) {
				// Trace texture by chain color: 4 and 200 use the rainbow texture, other values of
				// 100 or more use texture 0, and lower values index traceTextures directly.
				if (activecolor != 4) {
					if (activecolor == 200) 
					{
						traceRenderer.renderer.material.mainTexture = traceTextures[(int)traceColor.rainbow];
					}
					else if (activecolor >= 100) 
					{
						traceRenderer.renderer.material.mainTexture = traceTextures[0];
					}
					else 
					{
						traceRenderer.renderer.material.mainTexture = traceTextures[activecolor];
					}
				} else {
					traceRenderer.renderer.material.mainTexture = traceTextures[(int)traceColor.rainbow];
				}
			}
			if (traceTime <= 0 && (touchedscripts.Count != 1 || ((touchedscripts[0] as DotBehavior).GetColor() < 100 && (touchedscripts[0] as DotBehavior).GetColor() != 5))) {
				// A sample within 0.02 of the last point replaces it rather than adding a point.
				// At MAX_TRACES 70, the oldest point is dropped to make room, so the trace never
				// exceeds 70 points.
				if (!(traceLength > 0 && Vector2.Distance(new Vector2(x, y), ((Vector2)(tracePositions[traceLength - 1]))) < 0.02f)) {
					if (traceLength < MAX_TRACES) {
						traceLength++;
						traceRenderer.SetVertexCount(traceLength);
					} else tracePositions.RemoveAt(0);
				} else {
					tracePositions.RemoveAt(traceLength - 1);
				}
				tracePositions.Add(new Vector2(x, y));
				traceTime = TRACE_RATE;
			}
			for (i = 0; i < traceLength; i++) {
				Vector2 point = (Vector2)tracePositions[i];
				point.y += tracefall;
				tracePositions[i] = point;
				traceRenderer.SetPosition(i, point);
			}
		} else {
			// Releasing the touch resets the trace. traceLength returns to 0, the number of
			// points in it.
			traceRenderer.renderer.material.mainTexture = traceTextures[(int)traceColor.erase];
			traceRenderer.SetVertexCount(0);
			traceLength = 0;
			tracePositions.Clear();
			tracePositions.TrimToSize();
		}
	}
	CheckMouseUp();
}
/// <summary>
/// Also called by Restart, so each step tolerates a missing object. Time scale goes back to 1 in
/// case the game was paused.
/// </summary>
public virtual void OnDestroy() {
	int size;
	Time.timeScale = 1;
	soundmanager.StopMusic("IngameSong");
	size = DotList.Count;
	for (int i = 0; i < size; i++) {
		if (DotList[i] != null) {
			Destroy(DotList[i] as Object);
		}
	}
	size = comboText.Count;
	for (int i = 0; i < size; i++) {
		if (comboText[i] != null) {
			Destroy(comboText[i] as Object);
		}
	}
	for (int i = 0; i < MAX_HEALTH; i++) {
		if (healthparents[i] != null) {
			Destroy(healthparents[i]);
		}
	}
	// When leaving rather than restarting, sky and clouds run at 100x with the clouds made opaque.
	// Stars are fast-forwarded and ended only when health is above 0, meaning the round was left
	// before a game over.
	if (!restarted) {
		if (sky != null) (sky.GetComponent(typeof(Animator)) as Animator).speed = 100;
		if (clouds != null) {
			Color cloudColor = (clouds.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
			cloudColor.a = 1;
			(clouds.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = cloudColor;
			(clouds.GetComponent(typeof(Animator)) as Animator).speed = 100;
		}
		if (stars != null && health > 0) {
			(stars.GetComponent(typeof(Animator)) as Animator).speed = 100;
			(stars.GetComponent(typeof(Animator)) as Animator).SetTrigger("End");
		}
	}
	Destroy(continuebar);
	Destroy(currentAchieveOverlay);
	Destroy(pausebutton);
	Destroy(powerupmanager);
	Destroy(combomanager);
	Destroy(scoremanager);
	Destroy(continueOverlay);
	Destroy(continuebutton);
	Destroy(text);
	Destroy(traceRenderer.gameObject);
}
public virtual void Main() {}
}
