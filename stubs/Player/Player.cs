// Stand-in for the Unity player on the phone (not Unity's code): it builds the scene that Unity
// would load, runs its frames at 60 a second and takes typed commands in place of touches.
// Settings: GAME_PREFS names the saved-values file, GAME_PLATFORM the platform (Android, or
// IPhonePlayer). The commands:
//   tap X Y                press at a point for a frame, release the next (X, Y: 0 to 1 from
//                          the bottom left), then run 20 frames
//   drag X1 Y1 X2 Y2 ...   press at the first point, move through the others over 2 frames each,
//                          release, then run 20 frames
//   wait N                 run N frames
//   screen                 print what each enabled camera shows
//   pause, resume          the app goes to the background and comes back
//   back                   the phone's back key
//   quit                   end the run
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class Player
{
	const int Settle = 20;
	// The main camera, which carries the game's managers and screens.
	public GameObject main;
	public bool ended;

	public static void Main(string[] args)
	{
		Player player = new Player(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "PlayerPrefs.txt");
		player.Frames(60);
		string line;
		while (!player.ended && (line = Console.ReadLine()) != null) player.Execute(line);
		if (!player.ended) player.Execute("quit");
	}

	// The scene: the main camera with the scripts that the others find on it.
	public Player(string prefsFile)
	{
		Engine.Reset(prefsFile);
		PlugIns.Reset();
		main = new GameObject("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0, 0, -10);
		((Camera)main.AddComponent(typeof(Camera))).depth = -1;
		((Animator)main.AddComponent(typeof(Animator))).runtimeAnimatorController = Resources.Load("Animations/CameraShake", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		main.AddComponent(typeof(StateManager));
		main.AddComponent(typeof(InventoryManager));
		PSManager effects = (PSManager)main.AddComponent(typeof(PSManager));
		effects.pickupheart = Resources.Load("PickupHeart") as GameObject;
		effects.pickupstar = Resources.Load("PickupStar") as GameObject;
		effects.firewall = Resources.Load("Firewall") as GameObject;
		effects.firework = new GameObject[] { Resources.Load("Firework") as GameObject };
		main.AddComponent(typeof(IOSAndroidManager));
		main.AddComponent(typeof(TipScript));
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Step();
	}

	static Vector2 Pixel(string x, string y)
	{
		return new Vector2(float.Parse(x, System.Globalization.CultureInfo.InvariantCulture) * Engine.ScreenWidth, float.Parse(y, System.Globalization.CultureInfo.InvariantCulture) * Engine.ScreenHeight);
	}

	public void Execute(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "tap":
				Engine.Press(Pixel(w[1], w[2]));
				Frames(1);
				Engine.Release();
				Frames(1 + Settle);
				break;
			case "drag":
				Vector2 from = Pixel(w[1], w[2]);
				Engine.Press(from);
				Frames(1);
				for (int i = 3; i + 1 < w.Length; i += 2)
				{
					Vector2 to = Pixel(w[i], w[i + 1]);
					for (int f = 1; f <= 2; f++)
					{
						Engine.Move(new Vector2(from.x + (to.x - from.x) * f / 2, from.y + (to.y - from.y) * f / 2));
						Frames(1);
					}
					from = to;
				}
				Engine.Release();
				Frames(1 + Settle);
				break;
			case "wait":
				Frames(int.Parse(w[1]));
				break;
			case "screen":
				Screen();
				break;
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				break;
			case "resume":
				Engine.SendToAll("OnApplicationPause", false);
				Frames(Settle);
				break;
			case "back":
				Engine.Back();
				Frames(1 + Settle);
				break;
			case "quit":
				Engine.quitRequested = true;
				break;
			default:
				Engine.Out.WriteLine("Commands: tap X Y, drag X1 Y1 X2 Y2 ..., wait N, screen, pause, resume, back, quit");
				break;
		}
		if (Engine.quitRequested && !ended)
		{
			Engine.SendToAll("OnApplicationQuit");
			ended = true;
			Engine.Out.WriteLine("The player has ended.");
		}
	}

	// The renderer's part: each visible object with a sprite or a text, where it is on the
	// screen, and whether it is a button.
	void Screen()
	{
		foreach (Camera cam in Engine.Cameras())
		{
			Engine.Out.WriteLine(cam.gameObject.name + " shows:");
			var shown = Engine.Scene.Select(g => new { g, at = Viewport(cam, g.transform.position), what = Describe(g) })
				.Where(o => o.what != null && o.at.x >= 0 && o.at.x <= 1 && o.at.y >= 0 && o.at.y <= 1)
				.OrderByDescending(o => Math.Round(o.at.y, 2)).ThenBy(o => o.at.x);
			foreach (var o in shown)
			{
				ButtonBehavior button = o.g.GetComponent<ButtonBehavior>();
				BoxCollider2D box = o.g.GetComponent<BoxCollider2D>();
				string extra = button == null ? "" : button.Active && (box == null || box.enabled) ? "  button" : "  button (inactive)";
				Engine.Out.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "  {0,-22} {1,-36} at {2:0.00} {3:0.00}{4}", o.g.name, o.what, o.at.x, o.at.y, extra));
			}
		}
	}

	static string Describe(GameObject g)
	{
		SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
		TextMesh text = g.GetComponent<TextMesh>();
		if (text != null && text.text != "") return "\"" + text.text.Replace("\n", " | ") + "\"";
		if (sprite == null || sprite.sprite == null || sprite.bounds.size.x == 0) return null;
		// An animator picks a dot's sprite by its Color, and shows a heart by its state.
		Animator animator = g.GetComponent<Animator>();
		if (animator == null) return sprite.sprite.name;
		string state = animator.GetCurrentAnimatorStateInfo(0).state;
		return sprite.sprite.name + (animator.Parameter("Color") != null ? " Color=" + animator.Parameter("Color") : "") + (state == "" ? "" : " (" + state + ")");
	}

	// Where a world point is on a camera's screen, 0 to 1 from the bottom left.
	public static Vector2 Viewport(Camera cam, Vector3 world)
	{
		Vector3 c = cam.transform.position;
		return new Vector2((world.x - c.x) / (2 * cam.orthographicSize * cam.aspect) + 0.5f, (world.y - c.y) / (2 * cam.orthographicSize) + 0.5f);
	}
}
