/*
 * Plays whole rounds through the Game harness, as a user would: it finds dots on screen, colours
 * them, then drags or taps them. It asserts on score, hearts, powers, goals, continues, pause and
 * game over. Dots recolours the dots already in view, and Spawned forces the colour of the next
 * dot through the static DotBehavior.spawnColor. A setup such as goals done or the chosen power is
 * written to PlayerPrefs between Returning and Boot, so the player reads it at start.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// Counts the health-bar entries whose animator is in the Gone state, that is, the hearts shown
	/// as lost.
	/// </summary>
	static int Gone(GameScript round) { return round.healthbar.Count(h => h.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Gone")); }

	// Dots well on screen, coloured as given; the others turn blue (2) so that they stay out of the chain.
	static DotBehavior[] Dots(Game game, params int[] colors)
	{
		GameScript round = game.Get<GameScript>();
		// A dot is shown when it is neither null nor dying and lies between y -1 and 4, so a drag
		// or tap can reach it.
		Func<DotBehavior[]> shown = () => round.DotScripts.Cast<DotBehavior>().Where(d => d != null && !d.dying && d.transform.position.y < 4 && d.transform.position.y > -1).ToArray();
		game.WaitFor(() => shown().Length >= colors.Length);
		DotBehavior[] dots = shown();
		// Every shown dot is recoloured, not just the ones returned. Only the first colors.Length
		// dots are handed back.
		for (int i = 0; i < dots.Length; i++) dots[i].SetColor(i < colors.Length ? colors[i] : 2);
		return dots.Take(colors.Length).ToArray();
	}

	// The next dot spawned, in the given colour.
	static DotBehavior Spawned(Game game, int color)
	{
		GameScript round = game.Get<GameScript>();
		// The count is taken before the spawn colour is set, so the dot at that index is the first
		// one spawned afterwards.
		int count = round.DotScripts.Count;
		DotBehavior.spawnColor = color;
		game.WaitFor(() => round.DotScripts.Count > count);
		// Set back to -1 so that later spawns are no longer forced to this colour.
		DotBehavior.spawnColor = -1;
		return (DotBehavior)round.DotScripts[count];
	}

	[Fact]
	public void DotsFallAChainOfOneColourPopsAndScoresAndTheGrassCostsAHeart()
	{
		Game game = Game.Returning();
		// One goal already done before boot shows up as multiplier 2, which the assertion below
		// checks.
		PlayerPrefs.SetInt("ACH_score", 1);
		game.Boot();
		game.Play();
		GameScript round = game.Get<GameScript>();
		DotBehavior[] dots = Dots(game, 0, 0, 0);
		float y = dots[0].transform.position.y, score = round.scoremanager.GetScore();
		int start = Engine.frameCount;
		game.Drag(dots.Select(d => d.gameObject).ToArray());
		int m = round.scoremanager.multiplier;
		Assert.Equal(2, m);
		// The gain is 420 per multiplier for the three-dot chain, plus 0.05 per multiplier for
		// each frame since the drag began. With m 2 and 10 frames that is 840 + 1 = 841, checked
		// to two decimal places.
		Assert.Equal(420 * m + 0.05f * m * (Engine.frameCount - start), round.scoremanager.GetScore() - score, 2);
		Assert.True(dots[0].transform.position.y < y);
		Assert.All(dots, d => Assert.True(d.animator.GetCurrentAnimatorStateInfo(0).IsName("PostDeath")));
		Assert.All(dots, d => Assert.True(d == null));
		Assert.Equal(12, round.powerupmanager.powerupamt);

		// The recoloured dots left unchained fall to the grass, and the first one there costs one
		// heart.
		game.WaitFor(() => round.health < 3);
		Assert.Equal(2, round.health);
		Assert.Equal(1, Gone(round));
	}

	[Fact]
	public void TapAndFastDotsPopOnTapsAndOnlyOneColourOrAWildDotChains()
	{
		Game game = Game.InRound();
		// Colour 101 makes a dot that needs taps, and 100 makes a fast dot. Both are spawned
		// before either is touched.
		DotBehavior tap = Spawned(game, 101), fast = Spawned(game, 100);
		game.WaitFor(() => tap.transform.position.y < 4);
		game.Tap(tap.gameObject);
		game.Tap(tap.gameObject);
		Assert.False(tap.dying);
		// The tap dot survives two taps and pops on the third. The fast dot pops on one tap and
		// shakes the main animator.
		game.Tap(tap.gameObject);
		Assert.True(tap.dying);
		game.Tap(fast.gameObject);
		Assert.True(fast.dying);
		Assert.True(game.Get<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shake2"));

		DotBehavior[] dots = Dots(game, 0, 1, 1);
		// Dragging across colours 0 and 1 pops nothing.
		game.Drag(dots[0].gameObject, dots[1].gameObject);
		Assert.All(dots, d => Assert.False(d.dying));
		// Once the middle dot is colour 3, the chain 0, 3, 1 pops all three.
		dots[1].SetColor(3);
		game.Drag(dots.Select(d => d.gameObject).ToArray());
		Assert.All(dots, d => Assert.True(d.dying));
	}

	// A returning player's round with the given power; Chill is at rank 2, the others at rank 1.
	static Game RoundWith(string power)
	{
		Game game = Game.Returning();
		PlayerPrefs.SetString("ActivePowerup", power);
		PlayerPrefs.SetInt("ActivePowerupLevelFull", 11211);
		game.Boot();
		game.Play();
		return game;
	}

	[Fact]
	public void AFullMeterShowsThePowerButtonWhichStartsThePower()
	{
		foreach (string power in new[] { "Bomb", "Heal", "Chill", "Shield", "Morph" })
		{
			Game game = RoundWith(power);
			GameScript round = game.Get<GameScript>();
			PowerupManager powers = game.Get<PowerupManager>();
			DotBehavior[] dots = Dots(game, 0, 1, 2);
			// Heal needs a heart already lost, or it would have nothing to restore.
			if (power == "Heal") game.WaitFor(() => round.health < 3);
			// Morph is also checked on the special dots, so one of each is spawned first.
			if (power == "Morph") { Spawned(game, 100); Spawned(game, 101); }
			int health = round.health;
			// Before the meter is full the power button is off screen, so At throws.
			Assert.Throws<InvalidOperationException>(() => Game.At(powers.abilityButton));
			powers.powerupamt = powers.POWERUP_FULL;
			// One frame lets the filled meter bring the button on screen before it is tapped.
			game.Wait(1);
			game.Tap(powers.abilityButton);
			Assert.Equal(0, powers.powerupamt);
			if (power == "Bomb") Assert.All(dots, d => Assert.True(d.dying));
			// A heal adds one heart and hides one Gone mark. From 2 hearts it reaches 3 hearts
			// with 0 gone.
			if (power == "Heal") Assert.Equal((health + 1, 2 - health), (round.health, Gone(round)));
			if (power == "Chill")
			{
				// The power's 4.5 seconds stand still while the round is paused.
				Assert.Equal(0.75f, round.combomanager.powerupchillfactor);
				// 600 frames paused leave the factor at 0.75. After resuming, 300 more frames end
				// the power.
				game.Run("pause");
				game.Wait(600);
				Assert.Equal(0.75f, round.combomanager.powerupchillfactor);
				game.Tap(game.Get<PauseMenu>().resumebutton);
				game.Wait(300);
				Assert.Equal(0f, round.combomanager.powerupchillfactor);
			}
			if (power == "Shield") Assert.All(dots, d => Assert.True(d.shield && d.damage == 0));
			if (power == "Morph") Assert.All(dots, d => Assert.Equal(200, d.GetColor()));
			// After Morph the last two entries of ColorCount are zero.
			if (power == "Morph") Assert.Equal(new[] { 0, 0 }, round.ColorCount.Skip(3));
		}
	}

	[Fact]
	public void AGoalReachedInARoundShowsAndAtItsEndIsSavedSentReplacedAndRaisesTheMultiplier()
	{
		Game game = Game.InRound();
		AchievementManager goals = game.Get<AchievementManager>();
		Animator overlay = goals.completeOverlay.GetComponent<Animator>();
		Assert.Equal(new[] { "Use your Power", "Score 10,000 points", "Connect two colors with a Combo Dot" }, new[] { goals.getAchievement0String(), goals.getAchievement1String(), goals.getAchievement2String() });
		// The score is put just under 10,000. It keeps rising each frame, so within 60 frames the
		// score goal is reached.
		game.Get<ScoreManager>().score = 9999.9f;
		game.Wait(60);
		Assert.True(overlay.GetCurrentAnimatorStateInfo(0).IsName("Complete"));
		// Reaching the goal only shows the overlay. It is neither saved nor sent until the round
		// ends.
		Assert.Equal(0, PlayerPrefs.GetInt("ACH_score"));
		Assert.DoesNotContain("achievement score.1", game.Printed);

		game.Tap(game.Get<GameScript>().pausebutton);
		PauseMenu pause = game.Get<PauseMenu>();
		game.Tap(pause.morebutton);
		// Leaving for the menu through pause and more ends the round. That saves the goal, sends
		// it, and replaces it in slot 1.
		game.Tap(pause.menubutton);
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_score"));
		Assert.Contains("[Google Play] achievement score.1 unlocked", game.Printed);
		Assert.Equal("Survive 50 seconds", goals.getAchievement1String());
		game.Play();
		// With one goal done, the next round starts at multiplier 2.
		Assert.Equal(2, game.Get<ScoreManager>().multiplier);
		// A new player on the same file boots with the replaced goal, so the change was written
		// out.
		Assert.Equal("Survive 50 seconds", new Game(game.prefsFile).Boot().Get<AchievementManager>().getAchievement1String());
	}

	[Fact]
	public void TheOneHeartGoalNeedsTwoMinutesAtOneHeartEndedByAContinue()
	{
		foreach (float atOneHeart in new[] { 18f, 121f })
		{
			Game game = Game.Returning();
			PlayerPrefs.SetInt("ACH_score", 0);
			PlayerPrefs.SetInt("ACH_time", 7);
			// ACH_cur0 packs TIME_ACHIEVEMENTS into the upper 16 bits and TIME_120_ONE_HEART into
			// the lower 16 bits.
			PlayerPrefs.SetInt("ACH_cur0", AchievementManager.TIME_ACHIEVEMENTS << 16 | AchievementManager.TIME_120_ONE_HEART);
			game.Boot();
			game.Play();
			AchievementManager goals = game.Get<AchievementManager>();
			// One heart from 2 s, lost after the stretch, then a continue and a round of 125 s.
			goals.handleEvent(AchievementManager.EVENT_MISS, 0, 1);
			goals.handleEvent(AchievementManager.EVENT_MISS, 0, 2);
			goals.handleEvent(AchievementManager.EVENT_MISS, 0, 2 + atOneHeart);
			goals.handleEvent(AchievementManager.EVENT_CONTINUE, 0, 2 + atOneHeart);
			goals.handleEvent(AchievementManager.EVENT_GAME_OVER, 0, 125);
			// With 18 the stretch at one heart runs from 2 to 20 s, and with 121 from 2 to 123 s.
			// Only the second passes 120, even though both rounds last 125 s.
			Assert.Equal(atOneHeart > 120, game.Printed.Contains("SubmitAchievement: Survive_4"));
		}
	}

	static void Countdown(Game game)
	{
		GameScript round = game.Get<GameScript>();
		// Waits for the continue screen, then one more frame so that its button can be tapped.
		game.WaitFor(() => round.continuescreen);
		game.Wait(1);
	}

	[Fact]
	public void TheLastHeartLostOffersAContinueForStarDotsAtADoublingPrice()
	{
		Game game = Game.InRound(1499);
		GameScript round = game.Get<GameScript>();
		// No continue button is on screen while hearts remain.
		Assert.Throws<InvalidOperationException>(() => Game.At(round.continuebutton));
		// The last heart goes to a blue dot at the grass while a chain is still dying.
		game.WaitFor(() => round.health == 1);
		DotBehavior[] dots = Dots(game, 0, 0, 2);
		float y = dots[2].transform.position.y;
		game.Wait(1);
		GameObject grass = round.statemanager.grassback;
		// This is the height at which a blue dot's lower edge meets the top of the grass. The dot
		// is placed ten frames' fall above it. If it fell 0.02 in the last frame, it sits 0.2
		// above.
		float miss = grass.transform.position.y + grass.renderer.bounds.extents.y - dots[2].renderer.bounds.extents.y;
		dots[2].transform.position = new Vector3(dots[2].transform.position.x, miss + 10 * (y - dots[2].transform.position.y), 0);
		// The red chain is dragged so that it is still dying when the blue dot reaches the grass
		// and the last heart goes.
		game.Drag(dots[0].gameObject, dots[1].gameObject);
		Countdown(game);
		Assert.Equal(0, round.health);
		// The first continue restores all 3 hearts and takes 500 Star Dots, leaving 999 of 1499.
		game.Tap(round.continuebutton);
		Assert.Equal(3, round.health);
		Assert.Equal(0, Gone(round));
		Assert.Equal(999, PlayerPrefs.GetInt("Currency"));
		game.Wait(60);
		// Counted 60 frames after the continue, and asserted as zero at the end.
		int popped = Engine.Scene.Select(g => g.GetComponent<DotBehavior>()).Count(d => d != null && d.dying);

		// The second costs 1000: the tap opens the Star Dot overlay, which holds the countdown.
		Countdown(game);
		game.Tap(round.continuebutton);
		Assert.Equal(0, round.health);
		// The overlay stops time: there is no exception, and the round timer does not move for 300
		// frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("Exception", game.Printed);
		float timer = round.timer;
		game.Wait(300);
		Assert.Equal(timer, round.timer);
		// Quitting the overlay leads to game over without a continue.
		game.Tap(game.Get<RMTOverlayManager>().quitbutton.gameObject);
		game.WaitFor(() => game.Get<GameOverScript>() != null, 300);
		Assert.Equal(StateManager.GAME_OVER, game.Get<StateManager>().GetState());
		// 999 left, and 3 for the two dots chained.
		Assert.Equal(1002, PlayerPrefs.GetInt("Currency"));
		// The dots popped or dying when the last heart went are gone soon after the continue.
		Assert.Equal(0, popped);
	}

	[Fact]
	public void ThePauseButtonOrLeavingTheAppPausesTheRoundUntilResumeRetryOrMenu()
	{
		Game game = Game.InRound();
		GameScript round = game.Get<GameScript>();
		game.Tap(round.pausebutton);
		PauseMenu pause = game.Get<PauseMenu>();
		// Tuples let one assertion cover both the time scale and the paused flag.
		Assert.Equal((0f, true), (Time.timeScale, round.paused));
		// The pause menu shows the goals with a leading space and the multiplier with an x, here
		// x1 since no goal is done.
		Assert.Equal(" Score 10,000 points", pause.achievemeshs[1].text);
		Assert.Equal("x1", pause.xmesh.text);
		Assert.StartsWith(" Tip: ", pause.tipmesh.text);
		game.Tap(pause.resumebutton);
		Assert.Null(game.Get<PauseMenu>());
		Assert.Equal((1f, false), (Time.timeScale, round.paused));

		// A chain of six shows its combo text, still there at the retry.
		game.Drag(Dots(game, 0, 0, 0, 0, 0, 0).Select(d => d.gameObject).ToArray());
		game.Run("pause");
		// After the pause and resume commands the round is still paused, with the pause menu up.
		game.Run("resume");
		pause = game.Get<PauseMenu>();
		Assert.Equal((0f, true), (Time.timeScale, round.paused));
		Assert.True(round.scoremanager.GetScore() > 210);
		game.Tap(pause.retrybutton);
		Assert.Null(game.Get<PauseMenu>());
		// Retry starts over: the score is back near 0, and only the few frames since the retry add
		// to it.
		Assert.InRange(round.scoremanager.GetScore(), 0, 2);
		Assert.Equal((1f, false), (Time.timeScale, round.paused));
		DotBehavior[] dots = Dots(game, 1, 1);
		game.Drag(dots.Select(d => d.gameObject).ToArray());
		Assert.All(dots, d => Assert.True(d.dying));

		game.Tap(round.pausebutton);
		pause = game.Get<PauseMenu>();
		game.Tap(pause.morebutton);
		game.Tap(pause.soundbutton);
		// The sound toggle behind the more button is saved at once.
		Assert.Equal(1, PlayerPrefs.GetInt("soundmute"));
		game.Tap(pause.menubutton);
		Assert.Equal(StateManager.MAIN_MENU, game.Get<StateManager>().GetState());
		Assert.NotNull(game.Get<MenuScript>());
		Assert.Null(game.Get<GameScript>());
	}

	[Fact]
	public void TheGameOverScreenRecordsAndShowsTheRoundThenPlaysAgainOrGoesToTheMenu()
	{
		Game game = Game.InRound(100);
		// Three dots of colour 1 are chained. The other dots then fall to the grass until the
		// hearts run out and the game over screen comes up.
		game.Drag(Dots(game, 1, 1, 1).Select(d => d.gameObject).ToArray());
		game.WaitFor(() => game.Get<GameOverScript>() != null);
		GameOverScript over = game.Get<GameOverScript>();
		StateManager state = game.Get<StateManager>();
		Assert.DoesNotContain("BombIcon", game.Screen());
		// The right column holds the score, the two 3s and the time as 0:ss. The time is asserted
		// to be under 60 seconds.
		Assert.Equal(state.GetScore() + "\n3\n3\n0:" + state.GetTime().ToString("00"), over.rightmesh.text);
		Assert.InRange(state.GetTime(), 8, 20);
		Assert.True(state.GetScore() > 420);
		Assert.Equal(state.GetScore(), PlayerPrefs.GetInt("hiscore"));
		// The round adds 5 to the 100 Star Dots it started with.
		Assert.Equal(105, PlayerPrefs.GetInt("Currency"));
		Assert.Equal(3, PlayerPrefs.GetInt("totaldotspopped"));
		game.Tap(over.retrybutton);
		Assert.Null(game.Get<GameOverScript>());
		// Retry from game over starts a fresh round with 3 hearts.
		Assert.Equal(3, game.Get<GameScript>().health);

		game.WaitFor(() => game.Get<GameOverScript>() != null);
		game.Tap(game.Get<GameOverScript>().menubutton);
		Assert.Equal(StateManager.MAIN_MENU, state.GetState());
		Assert.NotNull(game.Get<MenuScript>());
	}

	[Fact]
	public void TheTutorialCountsADestroyedDotAsNone()
	{
		Game game = new Game().Boot();
		game.Tap(game.Get<MenuScript>().playbutton);
		TutorialScript tutorial = game.Get<TutorialScript>();
		// The drag needs both tutorial dots present and fallen below y 4.5.
		game.WaitFor(() => tutorial.CountNotNull(tutorial.DotScripts) == 2 && tutorial.DotScripts.Cast<DotBehavior>().All(d => d.transform.position.y < 4.5));
		// A copy is taken before the drag. The count afterwards then shows that the dots destroyed
		// by the chain count as none.
		ArrayList dots = new ArrayList(tutorial.DotScripts);
		game.Drag(dots.Cast<DotBehavior>().Select(d => d.gameObject).ToArray());
		Assert.Equal(0, tutorial.CountNotNull(dots));
	}
}
