using UnityEngine;

[System.Serializable]
public class TipScript : MonoBehaviour {

	//Load tips
	public static string[] Tips;

	/// <summary>
	/// Tips is static and filled only in Start, so GetTip fails before any TipScript instance has
	/// started.
	/// </summary>
	public virtual void Start () {
		//Tips Are Stored Here
		Tips = new string[]{
			"This is a tip",
			"Shield clears a part of the screen when it finishes",
			"Complete achievements to increase your multiplier",
			"Take breaks!",
			"Don't neglect your kids for this game",
			"Upgrade powers to last longer",
			"Try out different powers",
			"Longer combos reward more points",
			"Higher multiplier = higher score",
			"Keep calm, you'll be fine",
			"Share your score to compete with friends!",
		};
	}
	// Get tip
	
	public static string GetTip() {
		//Gives tips based on the index Random
		int r = UnityEngine.Random.Range(0, Tips.Length);
		return Tips[r];

	}

	public virtual void Update() {
	}

	#region Main method
	/** This is "Main()" equivalent for [TipScript]. */
	public virtual void Main()
	{
	}
	#endregion
}
