/*
 * Checks how PlayerPrefsManager reads and writes saved values: the defaults for keys never saved,
 * the active power's level kept as one decimal digit of ActivePowerupLevelFull, reset, and how
 * times are formatted as minutes. Each test first builds a Game, which gives a new player on a
 * fresh saved-values file.
 */
using UnityEngine;
using Xunit;

public class PlayerPrefsManagerTests
{
	[Fact]
	public void KeysNeverSavedReadTheirDefaults()
	{
		// The Game itself is not kept. Nothing has been written to its new file yet, so each read
		// falls back to its default.
		new Game();
		Assert.Equal("Bomb", PlayerPrefsManager.getValue("ActivePowerup"));
		Assert.Equal(10000, PlayerPrefsManager.getValue("ActivePowerupLevelFull"));
		Assert.Equal(1, PlayerPrefsManager.getValue("NewFirstTime"));
		Assert.Equal(0, PlayerPrefsManager.getValue("Currency"));
		Assert.Equal(1, PlayerPrefsManager.getValue("ActivePowerupLevel"));
		Assert.IsType<string>(PlayerPrefsManager.getValue("version"));
	}

	[Fact]
	public void ActivePowerupLevelIsTheDigitOfTheActivePower()
	{
		new Game();
		// With Chill active, 12030 reads 0. Writing level 2 turns the hundreds digit into 2,
		// giving 12230. Later Morph's level 3 lands in the units digit, giving 12233.
		PlayerPrefsManager.setValue("ActivePowerupLevelFull", 12030);
		PlayerPrefsManager.setValue("ActivePowerup", "Chill");
		Assert.Equal(0, PlayerPrefsManager.getValue("ActivePowerupLevel"));
		PlayerPrefsManager.setValue("ActivePowerupLevel", 2);
		Assert.Equal(12230, PlayerPrefsManager.getValue("ActivePowerupLevelFull"));
		PlayerPrefsManager.setValue("ActivePowerup", "Heal");
		Assert.Equal(2, PlayerPrefsManager.getValue("ActivePowerupLevel"));
		PlayerPrefsManager.setValue("ActivePowerup", "Morph");
		PlayerPrefsManager.setValue("ActivePowerupLevel", 3);
		Assert.Equal(12233, PlayerPrefsManager.getValue("ActivePowerupLevelFull"));
	}

	[Fact]
	public void ResetWipesBackToTheDefaultsAndTimesReadAsMinutes()
	{
		new Game();
		PlayerPrefsManager.setValue("Currency", 700);
		PlayerPrefsManager.setValue("ActivePowerup", "Morph");
		PlayerPrefsManager.reset();
		Assert.Equal(0, PlayerPrefsManager.getValue("Currency"));
		Assert.Equal("Bomb", PlayerPrefsManager.getValue("ActivePowerup"));
		// 125 seconds is 2 minutes and 5 seconds. Seconds below ten get a leading zero.
		Assert.Equal("2:05", PlayerPrefsManager.formatTime(125));
		Assert.Equal("0:09", PlayerPrefsManager.formatTime(9));
	}
}
