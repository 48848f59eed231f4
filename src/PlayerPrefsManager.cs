using UnityEngine;

/// <summary>
/// The game's store of saved values, over PlayerPrefs. Numbers come back boxed as ints, and a key
/// never saved reads its default. The ranks of all five powers share one value,
/// ActivePowerupLevelFull, a decimal digit each, Bomb in the ten-thousands digit down to Morph.
/// </summary>
public static class PlayerPrefsManager {
	public static string VERSION = "2.0";
	private static string[] powers = new string[] {"Bomb", "Heal", "Chill", "Shield", "Morph"};
	
	public static object getValue(string key) {
		if (key == "version") return VERSION;
		if (key == "ActivePowerup") return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : "Bomb";
		// The rank of the active power is its digit, not a value of its own
		if (key == "ActivePowerupLevel") return toInt(getValue("ActivePowerupLevelFull")) / ActiveDigit() % 10;
		if (!PlayerPrefs.HasKey(key)) {
			// A new player owns Bomb at rank 1 and starts with the tutorial
			if (key == "ActivePowerupLevelFull") return 10000;
			if (key == "NewFirstTime") return 1;
		}
		return PlayerPrefs.GetInt(key);
	}
	
	public static void setValue(string key, object value) {
		if (key == "ActivePowerupLevel") {
			int full = toInt(getValue("ActivePowerupLevelFull"));
			int digit = ActiveDigit();
			PlayerPrefs.SetInt("ActivePowerupLevelFull", full - full / digit % 10 * digit + toInt(value) * digit);
		} else if (value is string) {
			PlayerPrefs.SetString(key, (string)value);
		} else {
			PlayerPrefs.SetInt(key, toInt(value));
		}
	}
	
	//The place of the active power's digit, 10000 for Bomb down to 1 for Morph
	private static int ActiveDigit() {
		int index = System.Array.IndexOf(powers, getValue("ActivePowerup"));
		return (int)Mathf.Pow(10, 4 - index);
	}
	
	public static int toInt(object value) {
		return System.Convert.ToInt32(value);
	}
	
	//Wipes every saved value, so the defaults apply again
	public static void reset() {
		PlayerPrefs.DeleteAll();
	}
	
	//Minutes and seconds, 125 gives 2:05
	public static string formatTime(int seconds) {
		return seconds / 60 + ":" + (seconds % 60).ToString("00");
	}
}
