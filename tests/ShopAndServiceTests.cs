/*
 * Drives the game through a scripted Game harness to check the power-select screen, the shop tabs
 * and packs, the star-dot overlay, store purchases, signed-in score and goal submission, and the
 * player level. Each test builds a fresh Game from Game.Returning with a starting currency and
 * reaches screens by taps in order: Boot, the play button, then the upgrades tab. Results are read
 * back from saved prefs, printed log text and screen dumps. Static state such as
 * Application.platform, the purchase managers' paysForTests flags and GCManager.isLoggedIn is set
 * before the taps that read it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopAndServiceTests
{
	/// <summary>
	/// Star dots credited per pack, indexed like shop.rmtbuttons, so paid taps in order give
	/// running totals of 1500, 5500, 18000, 50000 and 130000.
	/// </summary>
	static readonly int[] packs = { 1500, 4000, 12500, 32000, 80000 };

	/// <summary>
	/// Used only for numeric keys; string keys such as ActivePowerup are compared through getValue
	/// directly.
	/// </summary>
	static int Saved(string key) { return (int)PlayerPrefsManager.getValue(key); }

	/// <summary>
	/// Boot must run first, since the menu's play button exists only after it.
	/// </summary>
	static AbilitySelectManager PowerScreen(Game game)
	{
		game.Boot();
		game.Tap(game.Get<MenuScript>().playbutton);
		return game.Get<AbilitySelectManager>();
	}

	/// <summary>
	/// The power screen's manager is gone once this tab opens, as the shop tab test asserts.
	/// </summary>
	static UpgradesScript Shop(Game game)
	{
		game.Tap(PowerScreen(game).upgradestab);
		return game.Get<UpgradesScript>();
	}

	[Fact]
	public void PowerScreenSavesOwnedPowersSellsRanksAndPlaysTheActiveOne()
	{
		// The saved level value holds each power's rank as a decimal digit; 11000 leaves Chill, in
		// the hundreds digit, at rank 0.
		Game game = Game.Returning(13000);
		PlayerPrefs.SetInt("ActivePowerupLevelFull", 11000);
		AbilitySelectManager powers = PowerScreen(game);
		game.Tap(powers.abilitybutton2);
		Assert.Equal("Heal", PlayerPrefsManager.getValue("ActivePowerup"));

		// Choosing a power that is not owned only previews it: the sprite changes, the saved power
		// stays Heal and the forward button does not leave the screen.
		game.Tap(powers.abilitybutton3);
		Assert.Equal("ChillText", powers.activeabilitytext.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Heal", PlayerPrefsManager.getValue("ActivePowerup"));
		game.Tap(powers.forwardbutton);
		Assert.Equal(StateManager.ABILITY_SELECT, game.Get<StateManager>().GetState());

		// Ranks cost 1000, 3000 and 9000, so 13000 falls to 12000, 9000 and 0, while the hundreds
		// digit counts 11100, 11200 and 11300.
		int[] left = { 12000, 9000, 0 };
		for (int rank = 1; rank <= 3; rank++)
		{
			game.Tap(powers.upgradebutton);
			Assert.Equal(left[rank - 1], Saved("Currency"));
			Assert.Equal(11000 + rank * 100, Saved("ActivePowerupLevelFull"));
		}
		Assert.Equal("Chill", PlayerPrefsManager.getValue("ActivePowerup"));

		// With no currency left, upgrading Heal opens the overlay instead and the saved level is
		// unchanged.
		game.Tap(powers.abilitybutton2);
		game.Tap(powers.upgradebutton);
		RMTOverlayManager overlay = game.Get<RMTOverlayManager>();
		Assert.NotNull(overlay);
		Assert.Equal(11300, Saved("ActivePowerupLevelFull"));
		game.Tap(overlay.quitbutton.gameObject);
		game.Tap(powers.forwardbutton);
		Assert.Equal("Heal", game.Get<PowerupManager>().powerupname);
	}

	[Fact]
	public void ShopTabSellsPacksThroughTheStoreAndPowersTabGoesBack()
	{
		Game game = Game.Returning(500);
		UpgradesScript shop = Shop(game);
		Assert.Null(game.Get<AbilitySelectManager>());
		Assert.True(shop.cam.enabled);

		// Dragging upward scrolls the pack list, so the last pack's y must grow.
		float y = shop.rmtbuttons[4].transform.position.y;
		game.Run("drag 0.5 0.3 0.5 0.45 0.5 0.6");
		Assert.True(shop.rmtbuttons[4].transform.position.y > y);
		// Without paysForTests the store reports an unpaid purchase, and both the saved and the
		// shown currency stay at 500.
		game.Tap(shop.rmtbuttons[4].gameObject);
		Assert.Contains("[Google Play Billing] purchase dd.currency.5 not paid", game.Printed);
		Assert.Contains("Purchased Responce: 1 not paid", game.Printed);
		Assert.Equal(500, Saved("Currency"));
		Assert.Equal("500", shop.currencymesh.text);

		game.Tap(shop.powerstab);
		Assert.Null(game.Get<UpgradesScript>());
		Assert.NotNull(game.Get<AbilitySelectManager>());
		Assert.False(shop.cam.enabled);
	}

	[Fact]
	public void StarDotOverlayStopsTimeAndButtonsUntilItsBackArrow()
	{
		Game game = Game.Returning(0);
		AbilitySelectManager powers = PowerScreen(game);
		StateManager state = game.Get<StateManager>();
		// With zero currency the upgrade button opens the overlay, which stops time and disables
		// the back button's collider, so the tap on it does nothing.
		game.Tap(powers.upgradebutton);
		RMTOverlayManager overlay = game.Get<RMTOverlayManager>();
		Assert.NotNull(overlay);
		Assert.Equal(0, Time.timeScale);
		Assert.False(powers.backbutton.GetComponent<BoxCollider2D>().enabled);
		game.Tap(powers.backbutton);
		Assert.Equal(StateManager.ABILITY_SELECT, state.GetState());

		game.Tap(overlay.quitbutton.gameObject);
		Assert.Null(game.Get<RMTOverlayManager>());
		// Unity's == reports a destroyed object as null, which Assert.Null would not see.
		Assert.True(overlay.rmtoverlay == null);
		Assert.Equal(1, Time.timeScale);
		Assert.True(powers.backbutton.GetComponent<BoxCollider2D>().enabled);
		game.Tap(powers.backbutton);
		Assert.Equal(StateManager.MAIN_MENU, state.GetState());
	}

	[Fact]
	public void ShopScriptShowsPowersThenPacksOnTheSecondCameraAndGoesBackToTheMenu()
	{
		Game game = Game.Returning(3500);
		PlayerPrefs.SetInt("ActivePowerupLevelFull", 21000);
		// The script is added by name to a live object, then two frames run so Start and one
		// Update both happen.
		game.Boot().Get<StateManager>().gameObject.AddComponent("ShopScript");
		game.Wait(2);
		// Its first frame reads only what Start has made.
		Assert.DoesNotContain("Exception", game.Printed);
		ShopScript shop = game.Get<ShopScript>();
		// Bomb's rank, 2, stands on the Bomb row.
		int bomb = System.Array.FindIndex(shop.AbilityTexts, t => t.name == "Bomb");
		// Two lit stars out of three show rank 2, and each star must sit within half a unit of its
		// row's height.
		GameObject[] stars = shop.Stars[bomb].Cast<GameObject>().ToArray();
		Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, stars.Select(t => t.GetComponent<SpriteRenderer>().sprite.name));
		Assert.All(stars, t => Assert.InRange(t.transform.position.y - shop.AbilityTexts[bomb].transform.position.y, -0.5f, 0.5f));
		Assert.True(shop.cam.enabled);
		// The first view on the second camera lists powers such as Morph and no prices.
		string screen = game.Screen();
		Assert.Contains("SecondaryCamera(Clone) shows:", screen);
		Assert.Contains("Morph", screen);
		Assert.DoesNotContain("Price", screen);

		// A tap on the Heal row opens it; its buy button then sells rank 2 for 3000.
		int heal = System.Array.FindIndex(shop.AbilityTexts, t => t.name == "Heal");
		game.Tap(shop.AbilityTexts[heal].transform.Find("Description").gameObject);
		game.Tap(shop.PurchaseAbilityButtons[heal]);
		// Heal's thousands digit rises from 1 to 2, and 3500 less 3000 leaves 500.
		Assert.Equal(22000, Saved("ActivePowerupLevelFull"));
		Assert.Equal(500, Saved("Currency"));

		game.Tap(shop.rmttab);
		// The packs tab shows five rows, each matching the price pattern.
		Assert.Equal(5, Regex.Matches(game.Screen(), @"Price +Price .* button").Count);
		game.Tap(shop.rmtbuttons[0].gameObject);
		Assert.Contains("[Google Play Billing] purchase dd.currency.1 not paid", game.Printed);
		Assert.Equal(500, Saved("Currency"));

		// Leaving through the menu button removes the script, turns its camera off, destroys its
		// parent object and returns to a menu with MenuScript.
		game.Tap(shop.menubutton);
		Assert.Null(game.Get<ShopScript>());
		Assert.False(shop.cam.enabled);
		Assert.True(shop.superparent == null);
		Assert.Equal(StateManager.MAIN_MENU, game.Get<StateManager>().GetState());
		Assert.NotNull(game.Get<MenuScript>());
	}

	[Fact]
	public void PaidPacksCreditTheirStarDotsOnBothStores()
	{
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
		{
			// Each platform gets a fresh game, and both stores are set to pay, so the platform
			// alone picks the store.
			Game game = Game.Returning(0);
			Application.platform = platform;
			AndroidInAppPurchaseManager.instance.paysForTests = true;
			InAppPurchaseManager.instance.paysForTests = true;
			UpgradesScript shop = Shop(game);
			int total = 0;
			for (int i = 0; i < 5; i++)
			{
				game.Tap(shop.rmtbuttons[i].gameObject);
				total += packs[i];
				Assert.Equal(total, Saved("Currency"));
				Assert.Equal(total, Saved("totalcurrencyearned"));
				if (platform == RuntimePlatform.IPhonePlayer) Assert.Contains("[Dialog] Success: Purchased " + packs[i] + " Star Dots", game.Printed);
			}
			// Android consumes each paid pack, giving one consume response per purchase.
			if (platform == RuntimePlatform.Android) Assert.Equal(5, Regex.Matches(game.Printed, "Cousume Responce: 0 consumed").Count);
		}
	}

	[Fact]
	public void UnpaidPackCreditsNothingAndTheAppStoreSaysWhy()
	{
		Game game = Game.Returning(0);
		Application.platform = RuntimePlatform.IPhonePlayer;
		UpgradesScript shop = Shop(game);
		game.Tap(shop.rmtbuttons[4].gameObject);
		// An unpaid App Store purchase shows a failure dialog and credits neither counter.
		Assert.Contains("[Dialog] Fail: Not paid: there is no store here", game.Printed);
		Assert.Equal(0, Saved("Currency"));
		Assert.Equal(0, Saved("totalcurrencyearned"));
	}

	[Fact]
	public void ScoresAndGoalsReachTheServiceOnlyWhenSignedIn()
	{
		// Booting signs the player in even when the flag starts false.
		GCManager.isLoggedIn = false;
		Game game = Game.Returning().Boot();
		Assert.True(GCManager.isLoggedIn);
		GCManager.SubmitScore(4200);
		GCManager.SubmitAchievement("Survive_5");
		GCManager.SubmitAchievement("Survive_1");
		Assert.Equal(4200, GooglePlayManager.instance.GetLeaderBoard(GCManager.LEADERBOARD_NAME));
		Assert.Contains("[Google Play] achievement Survive_5 raised by 15", game.Printed);
		Assert.Contains("[Google Play] achievement Survive_1 unlocked", game.Printed);

		// Once signed out, neither the higher score nor the new goal reaches the service, so the
		// board keeps 4200.
		GCManager.isLoggedIn = false;
		GCManager.SubmitScore(9000);
		GCManager.SubmitAchievement("Survive_2");
		Assert.Equal(4200, GooglePlayManager.instance.GetLeaderBoard(GCManager.LEADERBOARD_NAME));
		Assert.DoesNotContain("Survive_2 unlocked", game.Printed);

		game = Game.Returning();
		Application.platform = RuntimePlatform.IPhonePlayer;
		game.Boot();
		Assert.True(GCManager.isLoggedIn);
		GCManager.SubmitScore(777);
		GCManager.SubmitAchievement("Survive_5");
		Assert.Contains("[Game Center] score 777 sent to " + GCManager.leaderBoardId, game.Printed);
		Assert.Contains("[Game Center] achievement Survive_5 at 100%", game.Printed);
	}

	[Fact]
	public void LevelIsOnePlusAThirdOfTheGoalsUnlocked()
	{
		Game game = Game.Returning();
		// The three masks set 3, 2 and 2 bits, 7 goals in all; with integer division 1 + 7 / 3
		// gives level 3.
		PlayerPrefs.SetInt("ACH_score", 0b111);
		PlayerPrefs.SetInt("ACH_chain", 0b11);
		PlayerPrefs.SetInt("ACH_time", 0b11);
		PlayerPrefs.SetInt("ACH_cur0", 0 << 16 | 3);
		PlayerPrefs.SetInt("ACH_cur1", 1 << 16 | 2);
		PlayerPrefs.SetInt("ACH_cur2", 2 << 16 | 2);
		game.Boot();
		LevelScript level = (LevelScript)game.player.main.AddComponent("LevelScript");
		game.Wait(1);
		Assert.Equal(7, game.Get<AchievementManager>().getAchievementsUnlocked());
		Assert.Equal(3, level.getLevel());
	}
}
