// Stand-ins for the mobile plug-ins, written from how the game calls them (not the plug-ins'
// code): analytics, Google Play and Game Center sign-in, leaderboards and achievements, social
// sharing and native dialogs. Sign-in signs in a local player; what is sent is recorded and
// printed.
using System.Collections.Generic;
using System.Linq;

public class FlurryAgent
{
	public static FlurryAgent Instance = new FlurryAgent();

	public void onStartSession(string apiKey) { UnityEngine.Debug.Log("[Analytics] session started (" + apiKey + ")"); }

	public void onEndSession() { UnityEngine.Debug.Log("[Analytics] session ended"); }

	public void logEvent(string eventName) { UnityEngine.Debug.Log("[Analytics] " + eventName); }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;
}

public class GPPlayer
{
	public string name;
}

public class GooglePlayConnection : EventDispatcher
{
	public static GooglePlayConnection instance = new GooglePlayConnection();
	public static GPConnectionState state;

	/// <summary>
	/// The clients argument is ignored, whereas the real plug-in uses it to choose which Google
	/// Play API clients to connect.
	/// </summary>
	public void start(int clients) { Answer("Google Play", "connection_initialized", null); }

	/// <summary>
	/// Sign-in here succeeds at once and cannot fail, whereas Google Play sign-in can fail or be
	/// cancelled by the player.
	/// </summary>
	public void connect()
	{
		state = GPConnectionState.STATE_CONNECTED;
		Answer("Google Play", "player_connected", null);
	}
}

// Scores are kept per leaderboard, the best one sent; achievements by id with their steps.
public class GooglePlayManager : EventDispatcher
{
	public static GooglePlayManager instance = new GooglePlayManager();
	public GPPlayer player;
	readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	readonly Dictionary<string, int> achievements = new Dictionary<string, int>();

	public void loadPlayer()
	{
		player = new GPPlayer { name = "Local player" };
		Answer("Google Play", "player_loaded", new GooglePlayResult { isSuccess = true, message = "player loaded" });
	}

	public void submitScore(string leaderboard, int score)
	{
		int best;
		scores[leaderboard] = scores.TryGetValue(leaderboard, out best) ? System.Math.Max(best, score) : score;
		UnityEngine.Debug.Log("[Google Play] score " + score + " sent to " + leaderboard);
		Answer("Google Play", "score_submited", new GooglePlayResult { isSuccess = true, message = "score submitted" });
	}

	public void reportAchievement(string id) { Record(id, 1, "unlocked"); }

	public void incrementAchievement(string id, int steps) { Record(id, steps, "raised by " + steps); }

	void Record(string id, int steps, string what)
	{
		int had;
		achievements[id] = achievements.TryGetValue(id, out had) ? had + steps : steps;
		UnityEngine.Debug.Log("[Google Play] achievement " + id + " " + what);
		Answer("Google Play", "achievement_updated", new GooglePlayResult { isSuccess = true, message = id });
	}

	/// <summary>
	/// This only prints, whereas the real call opens Google Play's leaderboard screen.
	/// </summary>
	public void showLeaderBoard(string leaderboard)
	{
		int best;
		UnityEngine.Debug.Log("[Google Play] leaderboard " + leaderboard + ": " + (scores.TryGetValue(leaderboard, out best) ? player?.name + " " + best : "no scores"));
	}

	/// <summary>
	/// This only prints, whereas the real call opens Google Play's achievements screen.
	/// </summary>
	public void showAchivmentsUI()
	{
		UnityEngine.Debug.Log("[Google Play] achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Keys)));
	}

	public object GetLeaderBoard(string leaderboard)
	{
		int best;
		return scores.TryGetValue(leaderboard, out best) ? (object)best : null;
	}
}

public class LeaderBoardScoreData { }

public static class GameCenterManager
{
	public static EventDispatcher dispatcher = new Dispatcher();
	static List<string> registered = new List<string>();
	static Dictionary<string, long> scores = new Dictionary<string, long>();
	static Dictionary<string, float> achievements = new Dictionary<string, float>();

	class Dispatcher : EventDispatcher
	{
		public void Reply(string name) { Answer("Game Center", name, null); }
	}

	internal static void Reset()
	{
		dispatcher = new Dispatcher();
		registered = new List<string>();
		scores = new Dictionary<string, long>();
		achievements = new Dictionary<string, float>();
	}

	public static void registerAchievement(string id) { registered.Add(id); }

	public static void init()
	{
		UnityEngine.Debug.Log("[Game Center] signing in a local player, " + registered.Count + " achievements registered");
		((Dispatcher)dispatcher).Reply("game_center_player_authenticated");
	}

	public static void reportScore(long score, string leaderboard)
	{
		long best;
		scores[leaderboard] = scores.TryGetValue(leaderboard, out best) ? System.Math.Max(best, score) : score;
		UnityEngine.Debug.Log("[Game Center] score " + score + " sent to " + leaderboard);
	}

	/// <summary>
	/// The stored percent is overwritten even by a lower value, whereas Game Center never lowers a
	/// player's reported progress.
	/// </summary>
	public static void submitAchievement(float percent, string id)
	{
		achievements[id] = percent;
		UnityEngine.Debug.Log("[Game Center] achievement " + id + " at " + percent + "%");
	}

	/// <summary>
	/// This only prints, whereas the real call opens the Game Center leaderboard view.
	/// </summary>
	public static void showLeaderBoard(string leaderboard)
	{
		long best;
		UnityEngine.Debug.Log("[Game Center] leaderboard " + leaderboard + ": " + (scores.TryGetValue(leaderboard, out best) ? "local player " + best : "no scores"));
	}

	public static void showAchievements()
	{
		UnityEngine.Debug.Log("[Game Center] achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%"))));
	}
}

public class SPFacebook : EventDispatcher
{
	public static SPFacebook instance = new SPFacebook();

	public void Init() { Answer("Facebook", "facebook_inited", null); }
}

public class AndroidTwitterManager : EventDispatcher
{
	public static AndroidTwitterManager instance = new AndroidTwitterManager();

	public void Init(string consumerKey, string consumerSecret) { Answer("Twitter", "twitter_inited", null); }
}

public class IOSSocialManager : EventDispatcher
{
	public static IOSSocialManager instance = new IOSSocialManager();
}

public class IOSNative
{
	public static IOSNative instance = new IOSNative();

	public void Init() { UnityEngine.Debug.Log("[iOS] native dialogs ready"); }

	/// <summary>
	/// This prints rather than showing a native alert dialog.
	/// </summary>
	public static void showMessage(string title, string message) { UnityEngine.Debug.Log("[Dialog] " + title + ": " + message); }
}

public static class AndroidMessage
{
	/// <summary>
	/// This prints rather than showing an Android dialog.
	/// </summary>
	public static void Create(string title, string message) { UnityEngine.Debug.Log("[Dialog] " + title + ": " + message); }
}
