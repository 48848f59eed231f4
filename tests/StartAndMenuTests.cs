/*
 * Takes the player from start-up to the menus. It covers the load screen and the wipe of a new
 * install, moving an old save over, starting the platform services on Android and on iOS, and the
 * menu buttons. It also covers each tutorial stage, the stats, credits and options screens, and
 * values kept across a restart. Saved values are written between new Game and Boot so that
 * start-up reads them, and some of them later reach the menu screens.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartAndMenuTests
{
	// Dots start above the screen; they can be reached once they have fallen into view.
	static bool InView(GameObject dot) { return dot != null && dot.transform.position.y < 3.5f; }

	static GameObject[] Dots(Game game)
	{
		TutorialScript tutorial = game.Get<TutorialScript>();
		// Waits until the tutorial has put dots out and every one of them is in view. The dots are
		// returned in the tutorial's list order.
		game.WaitFor(() => tutorial.DotList.Count > 0 && tutorial.DotList.Cast<GameObject>().All(InView));
		return tutorial.DotList.Cast<GameObject>().ToArray();
	}

	static void Expand(Game game)
	{
		game.Tap(game.Get<MenuScript>().expandbutton);
		// The buttons revealed by expanding can only be tapped once the menu button's animator has
		// settled in ExpandIdle.
		game.WaitFor(() => game.Get<MenuScript>().menubutton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.ExpandIdle"));
	}

	[Fact]
	public void ANewInstallIsWipedAndTheMenuFollowsTheLoadScreen()
	{
		Game game = new Game();
		// Without Returning, Wiped is unset, so this counts as a new install. Its 500 Star Dots
		// are wiped at start.
		PlayerPrefs.SetInt("Currency", 500);
		// After 29 frames the load screen is still up. Two more frames replace it with the menu.
		game.Wait(29);
		Assert.True(game.Get<StateManager>().loadscreen != null);
		Assert.Null(game.Get<MenuScript>());
		game.Wait(2);
		Assert.True(game.Get<StateManager>().loadscreen == null);
		Assert.NotNull(game.Get<MenuScript>());
		Assert.Equal(1, PlayerPrefs.GetInt("Wiped"));
		Assert.Equal(0, PlayerPrefsManager.getValue("Currency"));
		Assert.DoesNotContain("Thank You!", game.Printed);
	}

	[Fact]
	public void AnOldSaveIsMovedOverWithAThankYou()
	{
		Game game = new Game();
		// FirstTime 0 marks an old save. Compared with SavedValuesSurviveARestart, only the old
		// currency and the old level differ between the two sums. The old hiscore is cleared.
		PlayerPrefs.SetInt("FirstTime", 0);
		PlayerPrefs.SetInt("Currency", 200);
		PlayerPrefs.SetInt("ActivePowerupLevel", 231);
		PlayerPrefs.SetInt("hiscore", 999);
		game.Boot();
		Assert.Equal(15000 + 200 + 18000 - 1000, PlayerPrefsManager.getValue("Currency"));
		Assert.Equal(0, PlayerPrefsManager.getValue("hiscore"));
		Assert.Equal(1, PlayerPrefs.GetInt("Wiped"));
		Assert.Contains("[Dialog] Thank You!", game.Printed);
		Assert.NotNull(game.Get<MenuScript>());
	}

	[Fact]
	public void ServicesStartOnAndroidAndOnIOS()
	{
		// Without a platform set, the services reported are the Android ones.
		Game android = Game.Returning().Boot();
		Assert.Contains("[Analytics] session started (YOUR_FLURRY_ANDROID_API_KEY)", android.Printed);
		Assert.Contains("[Facebook] answers facebook_inited", android.Printed);
		Assert.Contains("[Twitter] answers twitter_inited", android.Printed);
		Assert.Contains("[Google Play] answers player_connected", android.Printed);
		Assert.Contains("[Google Play Billing] answers on_billing_setup_finished", android.Printed);
		Assert.DoesNotContain("[App Store]", android.Printed);

		Game ios = Game.Returning();
		// The platform is set before Boot, since the services start during the first frames.
		Application.platform = RuntimePlatform.IPhonePlayer;
		ios.Boot();
		Assert.Contains("[Analytics] session started (YOUR_FLURRY_IOS_API_KEY)", ios.Printed);
		Assert.Contains("[Facebook] answers facebook_inited", ios.Printed);
		Assert.Contains("[iOS] native dialogs ready", ios.Printed);
		// The number of achievements reported at sign-in is the length of
		// GCManager.achievementIDs.
		Assert.Contains("[Game Center] signing in a local player, " + GCManager.achievementIDs.Length + " achievements registered", ios.Printed);
		Assert.Contains("[Game Center] answers game_center_player_authenticated", ios.Printed);
		Assert.Contains("[App Store] store loaded", ios.Printed);
		Assert.DoesNotContain("[Google Play", ios.Printed);
	}

	[Fact]
	public void TheMenuExpandsMutesShowsTheServicesAndPlays()
	{
		Game game = Game.Returning().Boot();
		MenuScript menu = game.Get<MenuScript>();
		Expand(game);
		game.Tap(menu.musicbutton);
		Assert.Equal(1, PlayerPrefs.GetInt("musicmute"));
		// Muting music both saves the flag and mutes the SoundManager at once.
		Assert.True(game.Get<SoundManager>().musicmuted);
		game.Tap(menu.soundbutton);
		Assert.Equal(1, PlayerPrefs.GetInt("soundmute"));
		game.Tap(menu.leaderbutton);
		Assert.Contains("[Google Play] leaderboard " + GCManager.LEADERBOARD_NAME, game.Printed);
		game.Tap(menu.objectivebutton);
		Assert.Contains("[Google Play] achievements: none", game.Printed);
		// A second tap on expand collapses the menu again. The stats button tapped after that
		// leaves the menu up.
		game.Tap(menu.expandbutton);
		game.WaitFor(() => menu.menubutton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.MenuIdle"));
		game.Tap(menu.statbutton);
		Assert.NotNull(game.Get<MenuScript>());
		game.Tap(menu.playbutton);
		Assert.Null(game.Get<MenuScript>());
		// Play leads from the menu to the power screen.
		Assert.NotNull(game.Get<AbilitySelectManager>());
	}

	[Fact]
	public void ANewPlayersFirstPlayIsTheTutorialThenARealRound()
	{
		Game game = new Game().Boot();
		game.Tap(game.Get<MenuScript>().playbutton);
		TutorialScript tutorial = game.Get<TutorialScript>();
		Assert.NotNull(tutorial);
		Animator heading = tutorial.goodjobanimator;
		// The heading shows before any dot is out and hides once the first dots fall.
		Assert.False(heading.GetCurrentAnimatorStateInfo(0).IsName("Invisible"));
		Assert.Empty(tutorial.DotList);
		game.WaitFor(() => tutorial.DotList.Count > 0);
		Assert.True(heading.GetCurrentAnimatorStateInfo(0).IsName("Invisible"));

		GameObject[] dots = Dots(game);
		game.Drag(dots[0], dots[1]);
		// Each stage is given at most 60 frames to start after it is completed.
		game.WaitFor(() => tutorial.tutorialStage == 2, 60);
		// Two yellow dots, then two blue ones.
		dots = Dots(game);
		game.Drag(dots[0], dots[1]);
		game.Drag(dots[2], dots[3]);
		game.WaitFor(() => tutorial.tutorialStage == 3, 60);
		// Yellow through the rainbow dot to blue.
		dots = Dots(game);
		game.Drag(dots[1], dots[2], dots[0]);
		game.WaitFor(() => tutorial.tutorialStage == 4, 60);
		// Stage 4 takes a single tap on its dot. Stage 5 takes three taps on one dot.
		game.Tap(Dots(game)[0]);
		game.WaitFor(() => tutorial.tutorialStage == 5, 60);
		GameObject tapDot = Dots(game)[0];
		for (int i = 0; i < 3; i++) game.Tap(tapDot);
		game.WaitFor(() => tutorial.tutorialStage == 6, 60);
		PowerupManager power = game.Get<PowerupManager>();
		// The meter fills by itself. The button is tapped only once it is both full and moved
		// below y 0.
		game.WaitFor(() => power.powerupamt == power.POWERUP_FULL && power.abilityButton.transform.position.y < 0);
		game.Tap(power.abilityButton);
		game.WaitFor(() => tutorial.tutorialStage == 7, 60);
		// The tutorial gives way to a real round, whose GameScript is not a TutorialScript, and
		// NewFirstTime is saved as 0.
		game.WaitFor(() => game.Get<GameScript>() != null && !(game.Get<GameScript>() is TutorialScript));
		Assert.Equal(0, PlayerPrefsManager.getValue("NewFirstTime"));
		Assert.Null(game.Get<TutorialScript>());
	}

	[Fact]
	public void TheStatsScreenShowsTheSavedStatsAndGoesBack()
	{
		Game game = Game.Returning();
		PlayerPrefs.SetInt("ActivePowerupLevelFull", 31204);
		PlayerPrefs.SetInt("ACH_score", 7);
		PlayerPrefs.SetInt("hiscore", 1234);
		PlayerPrefs.SetInt("longestchain", 9);
		PlayerPrefs.SetInt("longestgame", 125);
		PlayerPrefs.SetInt("totaltimeplayed", 3725);
		PlayerPrefs.SetInt("totaldotspopped", 500);
		PlayerPrefs.SetInt("totalcurrencyearned", 7000);
		PlayerPrefs.SetInt("totalcurrencyspent", 3000);
		game.Boot();
		Expand(game);
		game.Tap(game.Get<MenuScript>().statbutton);
		StatMenu stats = game.Get<StatMenu>();
		Assert.Null(game.Get<MenuScript>());
		// Each value comes from what was saved: 1234, 9, 125 s as 2:05, 3725 s as 62:05 (62·60 +
		// 5), and then 500, 7000 and 3000.
		Assert.Equal("20 %\n1234\n9\n2:05\n62:05\n500\n7000\n3000", stats.rightmesh.text);
		game.Tap(stats.menubutton);
		Assert.Null(game.Get<StatMenu>());
		Assert.NotNull(game.Get<MenuScript>());
	}

	[Fact]
	public void TheCreditsOpenFromTheMenuAndGoBack()
	{
		Game game = Game.Returning().Boot();
		Expand(game);
		game.Tap(game.Get<MenuScript>().creditbutton);
		InfoMenu credits = game.Get<InfoMenu>();
		Assert.NotNull(credits);
		Assert.Null(game.Get<MenuScript>());
		game.Tap(credits.menubutton);
		Assert.Null(game.Get<InfoMenu>());
		Assert.NotNull(game.Get<MenuScript>());
	}

	static OptionsMenu Options(Game game)
	{
		// The options screen is reached by removing the menu component and setting the state
		// directly. Three frames let the screen come up.
		UnityEngine.Object.Destroy(game.Get<MenuScript>());
		game.Get<StateManager>().SetState(StateManager.OPTIONS_SCREEN);
		game.Wait(3);
		return game.Get<OptionsMenu>();
	}

	[Fact]
	public void TheOptionsButtonsReachTheirScreens()
	{
		Game game = Game.Returning().Boot();
		OptionsMenu options = Options(game);
		game.Tap(options.leaderbutton);
		Assert.Contains("[Google Play] leaderboard " + GCManager.LEADERBOARD_NAME, game.Printed);
		// The objectives button opens the stats screen. Each return from a screen goes to the
		// menu, so the options screen is reopened every time.
		game.Tap(options.objectivesbutton);
		Assert.Null(game.Get<OptionsMenu>());
		Assert.NotNull(game.Get<StatMenu>());
		game.Tap(game.Get<StatMenu>().menubutton);
		game.Tap(Options(game).creditsbutton);
		Assert.Null(game.Get<OptionsMenu>());
		Assert.NotNull(game.Get<InfoMenu>());
		game.Tap(game.Get<InfoMenu>().menubutton);
		game.Tap(Options(game).menubutton);
		Assert.Null(game.Get<OptionsMenu>());
		Assert.NotNull(game.Get<MenuScript>());
	}

	[Fact]
	public void SavedValuesSurviveARestart()
	{
		Game game = new Game();
		PlayerPrefs.SetInt("FirstTime", 0);
		PlayerPrefs.SetInt("Currency", 700);
		PlayerPrefs.SetInt("ActivePowerupLevel", 1);
		game.Boot();
		Expand(game);
		// The music mute is saved before the back command ends the player and its analytics
		// session.
		game.Tap(game.Get<MenuScript>().musicbutton);
		game.Run("back");
		Assert.True(game.player.ended);
		Assert.Contains("[Analytics] session ended", game.Printed);

		// A new player on the same file keeps the mute. The old save is not moved over a second
		// time, so the currency stays 15700 and no second thank-you shows.
		Game again = new Game(game.prefsFile).Boot();
		Assert.True(again.Get<SoundManager>().musicmuted);
		Assert.Equal(15000 + 700 + 1000 - 1000, PlayerPrefsManager.getValue("Currency"));
		Assert.DoesNotContain("Thank You!", again.Printed);
		Assert.NotNull(again.Get<MenuScript>());
	}
}
