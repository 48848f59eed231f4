using UnityEngine;

[System.Serializable]
public partial class LevelScript : MonoBehaviour
{
	public AchievementManager Achievements; //achievement informations
	public int level;
	// Use this for initialization
	public virtual void Start ()
	{
		//Levels are every 3 new achievements, pretty simple
		Achievements = Camera.main.GetComponent("AchievementManager") as AchievementManager;
		// Integer division: 0 to 2 achievements give level 1, 3 give 2, and 7 give 3. It is
		// computed once, in Start.
		level = 1 + Achievements.getAchievementsUnlocked() / 3;
	}
	
	public virtual int getLevel() {
		return level;
	}

	// Update is called once per frame

	public virtual void Update () {
		//nothing
	}
}
