/*
 * Wraps leaderboard and achievement services behind static methods, choosing Game Center on iPhone
 * and Google Play on Android at runtime. GCInit has to run first: it attaches the event handlers
 * and starts the platform connection. Those handlers keep isLoggedIn and playerLabel current.
 * SubmitScore, SubmitAchievement and the two show methods act only while isLoggedIn is true; the
 * show methods otherwise try to sign in again. On any other platform the public methods only log.
 */
using UnityEngine;

[System.Serializable]
public class GCManager : MonoBehaviour
{
	[System.NonSerialized]
	public static bool isLoggedIn;	

	[System.NonSerialized] 
	public static string[] achievementIDs = {
		"score.1","Score_2","Score_3","Score_4","Score_5","Score_6","Score_7","Score_8","Score_9","Score_10","Score_11","Score_12","Score_13","Score_14","Score_15",
		"Combo_1","Combo_2","Combo_3","Combo_4","Combo_5","Combo_6","Combo_7","Combo_8","Combo_9","Combo_10","Combo_11",
		"Survive_1","Survive_2","Survive_3","Survive_4","Survive_5",
		"Power_1","Power_2","Power_3","Power_4","Power_5","Power_6","Power_7","Power_8","Power_9","Power_10","Power_11","Power_12",
		"Shop_1","Shop_2",
		"Tap_1", "Tap_2", "Tap_3", "Tap_4"

	};

	[System.NonSerialized]
	public static string leaderBoardId = "dotdrop.leaderboard2";

	[System.NonSerialized]
	public static string playerLabel = "Player disconnected";

	[System.NonSerialized]
	public static string LEADERBOARD_NAME = "dotdrop.leaderboard";
	
	[System.NonSerialized]
	public static string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	void Start(){

	}

	public static void GCInit(){	

		if (Application.platform == RuntimePlatform.IPhonePlayer){
			// Every achievement ID is registered before the listeners are added and init is
			// called.
			foreach(string ach in achievementIDs){
				GameCenterManager.registerAchievement(ach);
			}

			GameCenterManager.dispatcher.addEventListener("game_center_achievements_loaded", OnAchievementsLoaded);
			GameCenterManager.dispatcher.addEventListener("game_center_achievement_progress", OnAchievementProgress);
			GameCenterManager.dispatcher.addEventListener("game_center_achievements_reset", OnAchievementsReset);
			GameCenterManager.dispatcher.addEventListener("game_center_leader_board_score_loaded", OnLeaderBoarScoreLoaded);
			// OnAuth is the only place on iPhone that sets isLoggedIn, and nothing on this path
			// sets it back to false.
			GameCenterManager.dispatcher.addEventListener("game_center_player_authenticated", OnAuth);
			GameCenterManager.init();
		}else if (Application.platform == RuntimePlatform.Android){

			GooglePlayConnection.instance.addEventListener("player_connected", OnPlayerConnected);
			GooglePlayConnection.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
			GooglePlayConnection.instance.addEventListener("connection_initialized", OnConnect);
			GooglePlayManager.instance.addEventListener("achievement_updated", OnAchivmentUpdated);
			GooglePlayManager.instance.addEventListener("player_loaded", OnPlayerInfoLoaded);
			GooglePlayManager.instance.addEventListener("score_submited", OnScoreSubmited);
		
			// When a connection already exists, OnPlayerConnected runs right away, so the player
			// loads and isLoggedIn is set without waiting for an event.
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				OnPlayerConnected();
			}       
			
			// Once the connection reports connection_initialized, OnConnect calls connect(), and a
			// connected player then reaches OnPlayerConnected.
			GooglePlayConnection.instance.start(1);
		}
	}

	private static void OnAchievementsLoaded(){
		Debug.Log("Achievemnts were loaded from IOS Game Center");
	}

	private static void OnAchievementsReset(){
		Debug.Log("All Achievemnts were reset");
	}

	private static void OnAchievementProgress(CEvent e){
		Debug.Log("OnAchievementProgress");
	}

	private static void OnLeaderBoarScoreLoaded(CEvent e){
		LeaderBoardScoreData data = e.data as LeaderBoardScoreData;
	}

	private static void OnAuth(){
		isLoggedIn = true;
	}

	private static void OnConnect(){
		Debug.Log("OnConnect");
		GooglePlayConnection.instance.connect();
	}

	private static void OnAchivmentsLoaded(CEvent e){
		// The handler detaches itself, so it handles at most one load result for each time it is
		// attached.
		GooglePlayManager.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
		GooglePlayResult result = e.data as GooglePlayResult;
		if(result.isSuccess){
		}
	}

	private static void OnAchivmentUpdated(CEvent e){
		GooglePlayResult result = e.data as GooglePlayResult;
	}

	private static void OnLeaderBoardsLoaded(CEvent e){
		// Detaches itself after its first call, as OnAchivmentsLoaded does.
		GooglePlayManager.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
		GooglePlayResult result = e.data as GooglePlayResult;
		if(result.isSuccess){
			if(GooglePlayManager.instance.GetLeaderBoard(LEADERBOARD_ID) == null){
				return;
			}
		}
	}

	private static void OnScoreSubmited(CEvent e){
		GooglePlayResult result = e.data as GooglePlayResult;
	}

	private static void OnPlayerInfoLoaded(CEvent e){
		GooglePlayResult result = e.data as GooglePlayResult;
		// Success copies the loaded player's name; failure shows the service message after "error:
		// ".
		if(result.isSuccess){
			playerLabel = GooglePlayManager.instance.player.name;
		}else{
			playerLabel = "error: " + result.message;
		}
	}

	private static void OnPlayerDisconnected(){
		playerLabel = "Player disconnected";
		isLoggedIn = false;
	}

	private static void OnPlayerConnected(){
		// The player data arrives later through player_loaded and OnPlayerInfoLoaded, but
		// isLoggedIn is already true before the name is known.
		GooglePlayManager.instance.loadPlayer();
		isLoggedIn = true;
	}

	public static void SubmitScore(int val){
		Debug.Log("SubmitScore");
		// When not signed in, the score is only logged and not queued, so it is lost.
		if(isLoggedIn){
			if (Application.platform == RuntimePlatform.IPhonePlayer){
				GameCenterManager.reportScore(val, leaderBoardId);
			}else if (Application.platform == RuntimePlatform.Android){
				GooglePlayManager.instance.submitScore(LEADERBOARD_NAME, val);
			}
		}else{
			Debug.Log("User not logged in to GC/GP");
		}
	}

	public static void SubmitAchievement(string achID){
		Debug.Log("SubmitAchievement: " + achID);
		if(isLoggedIn){
			if (Application.platform == RuntimePlatform.IPhonePlayer){
				// 100f reports the achievement as fully complete.
				GameCenterManager.submitAchievement(100f, achID);
			}else if (Application.platform == RuntimePlatform.Android){
				// On Android, Survive_5 is advanced by 15 increments; every other ID is reported
				// as unlocked at once.
				if(achID != "Survive_5"){
					GooglePlayManager.instance.reportAchievement(achID);
				}else{
					GooglePlayManager.instance.incrementAchievement(achID, 15);
				}
			}
		}else{
			Debug.Log("User not logged in to GC/GP");
		}
	}

	public static void showLeaderBoard(){
		Debug.Log("Display leaderboard");
		if(isLoggedIn){
			if (Application.platform == RuntimePlatform.IPhonePlayer){
				GameCenterManager.showLeaderBoard(leaderBoardId);
			}else if (Application.platform == RuntimePlatform.Android){
				GooglePlayManager.instance.showLeaderBoard(LEADERBOARD_NAME);
			}
		}else{
			Debug.Log("User not logged in to GC/GP");
			// Sign-in is only restarted here, and the leaderboard does not open afterwards, so the
			// caller must ask again once signed in.
			if (Application.platform == RuntimePlatform.IPhonePlayer){
				GameCenterManager.init();
			}else if (Application.platform == RuntimePlatform.Android){
				GooglePlayConnection.instance.connect();
			}
		}
	}

	public static void showAchievements(){
		Debug.Log("Display achievements");
		if(isLoggedIn){
			if (Application.platform == RuntimePlatform.IPhonePlayer){
				GameCenterManager.showAchievements();
			}else if (Application.platform == RuntimePlatform.Android){
				GooglePlayManager.instance.showAchivmentsUI();
			}
		}else{
			Debug.Log("User not logged in to GC/GP");
			// Same retry as in showLeaderBoard: Game Center is started again, or Google Play
			// reconnects.
			if (Application.platform == RuntimePlatform.IPhonePlayer){
				GameCenterManager.init();
			}else if (Application.platform == RuntimePlatform.Android){
				GooglePlayConnection.instance.connect();
			}
		}
	}

	void Update ()
	{
		
	}
}
