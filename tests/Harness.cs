using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one scene for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the player on a saved-values file of its own and drives it as a user would: through its
// typed commands, at the places where the game's objects are on the screen.
public class Game
{
	public readonly string prefsFile;
	public readonly StringWriter output = new StringWriter();
	public Player player;

	public Game(string prefsFile = null)
	{
		this.prefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");
		Engine.Out = output;
		// Signed out, as a new start of the app would be.
		GCManager.isLoggedIn = false;
		player = new Player(this.prefsFile);
	}

	// A player who has been through the tutorial before, with Star Dots to spend.
	public static Game Returning(int currency = 0)
	{
		Game game = new Game();
		PlayerPrefs.SetInt("Wiped", 1);
		PlayerPrefs.SetInt("NewFirstTime", 0);
		PlayerPrefs.SetInt("Currency", currency);
		return game;
	}

	// The first frames, as the player runs them before it reads a command: the menu is up.
	public Game Boot()
	{
		player.Frames(60);
		return this;
	}

	// A round, started from the menu and the power screen.
	public Game Play()
	{
		Tap(Get<MenuScript>().playbutton);
		Tap(Get<AbilitySelectManager>().forwardbutton);
		return this;
	}

	// A returning player's round.
	public static Game InRound(int currency = 0)
	{
		return Returning(currency).Boot().Play();
	}

	public T Get<T>() where T : Component { return player.main.GetComponent<T>(); }

	public void Run(string command) { player.Execute(command); }

	public void Wait(int frames) { player.Frames(frames); }

	// Runs frames until done holds, at most the given number, and fails if it never does.
	public void WaitFor(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++) Wait(1);
		Assert.True(done());
	}

	public void Tap(GameObject target) { Run("tap " + At(target)); }

	public void Drag(params GameObject[] targets) { Run("drag " + string.Join(" ", targets.Select(At))); }

	// Where an object is on the screen, through the camera that shows it.
	public static string At(GameObject target)
	{
		foreach (Camera cam in Engine.Cameras())
		{
			Vector2 at = Player.Viewport(cam, target.transform.position);
			if (at.x >= 0 && at.x <= 1 && at.y >= 0 && at.y <= 1) return string.Format(CultureInfo.InvariantCulture, "{0} {1}", at.x, at.y);
		}
		throw new InvalidOperationException(target.name + " is not on the screen");
	}

	public string Printed { get { return output.ToString(); } }

	public string Screen()
	{
		int start = output.GetStringBuilder().Length;
		Run("screen");
		return output.ToString().Substring(start);
	}
}
