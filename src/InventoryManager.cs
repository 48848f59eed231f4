using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public partial class InventoryManager : MonoBehaviour {
	//Store the prices, all others are inferred
	//array lookup is easy, dictionary lookup seems neater otherwise
	
	[System.NonSerialized]
	private static Dictionary<string, int[]> prices = new Dictionary<string, int[]>();
	
	public virtual void Start () {
	
	}
	
	//Increment and decrement for our currency arrays, uses same key
	public static void Increment(string key, int amt) {
		// Every key passed here must be readable as an int through PlayerPrefsManager.
		int Amount = (int)PlayerPrefsManager.getValue(key);
		int newAmt = amt + Amount;
		// Balances never go below 0, so a Decrement larger than the balance leaves 0.
		if (newAmt <= 0) newAmt = 0;
		// Caps the powerup level at 3, which matches the three entries in its price table.
		if (key == "ActivePowerupLevel" && newAmt >= 3) PlayerPrefsManager.setValue(key, 3); else PlayerPrefsManager.setValue(key, newAmt);
	}
	
	public static void Decrement(string key, int amt) {
		Increment(key, -amt);
	}
	
	//Only total up costs for utilities, to figure out needed achievements
	public static bool CanAffordUtility(string key, int amt) {
		// key must have an entry in prices. "Continue" uses amt directly as an index (0 to 7).
		// Other keys use (amt-1)/2, e.g. amt 1 or 2 gives index 0 and amt 3 gives index 1.
		if (key == "Continue" && PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency")) >= prices[key][amt]) {
			return true;
		}else if (key != "Continue" && PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency")) >= prices[key][(amt-1)/2]) {
			return true;
		}
		else {
			//Load real money transfers
			Camera.main.gameObject.AddComponent("RMTOverlayManager");
			return false;
		}
	}
	
	//Determine price and level dynamically
	public static bool CanAffordSkip() {
		// For example, 25 achievements unlocked gives level 26, which falls in the 21 to 30 band
		// and costs 4000.
		int level = ((AchievementManager)(Camera.main.GetComponent("AchievementManager"))).getAchievementsUnlocked() + 1;
		
		int cost;
		if (level <= 10) cost = 1000;
		else if (level <= 20) cost = 2000;
		else if (level <= 30) cost = 4000;
		else if (level <= 40) cost = 6000;
		else cost = 8000;
		
		if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency")) >= cost) {
			return true;
		} else {
			//Load real money transfers
			Camera.main.gameObject.AddComponent("RMTOverlayManager");
			return false;
		}
	}
	
	public static bool CanAffordPowerup(int amt) {
		// amt is the 1-based rank being bought, 1 to 3. Rank 1 costs 1000 and rank 3 costs 9000.
		if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency")) >= prices["ActivePowerupLevel"][amt - 1]) {
			return true;
		} else {
			//Load real money transfers
			Camera.main.gameObject.AddComponent("RMTOverlayManager");
			return false;
		}
	}
	
	//No need to check prices, we dealt with it before
	public static void PurchaseUtility(string key, int amt) {
		// Checks affordability again, so a failed purchase also opens the overlay.
		if (CanAffordUtility(key, amt)) {
			if (key != "Continue") {
				Decrement("Currency", prices[key][(amt-1)/2]);
				Increment("totalcurrencyspent", prices[key][(amt-1)/2]);
				Increment(key, amt);
			}else {
				Decrement("Currency", prices[key][amt]);
				Increment("totalcurrencyspent", prices[key][amt]);
			}
		}
	}
	
	//What it says
	public static void PurchasePowerupLevel(int amt) {
		if (CanAffordPowerup(amt)) {
			Decrement("Currency", prices["ActivePowerupLevel"][amt - 1]);
			Increment("totalcurrencyspent", prices["ActivePowerupLevel"][amt - 1]);
			// The level rises by 1 whatever amt was. Increment caps it at 3.
			Increment("ActivePowerupLevel", 1);
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) FlurryAgent.Instance.logEvent("Upgraded " + PlayerPrefsManager.getValue("ActivePowerup") + " to rank " + PlayerPrefsManager.getValue("ActivePowerupLevel"));
		}
	}
	
	//Level and cost of price, check what achivements are unlocked
	public static void PurchaseSkip() {
		// Same cost bands as CanAffordSkip. Keep both in step.
		int level = ((AchievementManager)(Camera.main.GetComponent("AchievementManager"))).getAchievementsUnlocked() + 1;
		
		int cost;
		if (level <= 10) cost = 1000;
		else if (level <= 20) cost = 2000;
		else if (level <= 30) cost = 4000;
		else if (level <= 40) cost = 6000;
		else cost = 8000;
		
		if (CanAffordSkip()) {
			Decrement("Currency", cost);
			Increment("totalcurrencyspent", cost);
			//Hard to measure how useful this powerup is, so anayltics don't track it
		}
	}
	
	public virtual void Update()
	{
		//nothing
	}
	
	//Keep prices here so they are in one place and it's easy to change
	public virtual void Main () {
		// prices stays empty until Main runs. Until then, every price lookup above throws
		// KeyNotFoundException.
		prices["Continue"] = new int[] {500, 1000, 2000, 4000, 8000, 16000, 32000, 64000};
		prices["ActivePowerupLevel"] = new int[] {1000, 3000, 9000};
    }
}
