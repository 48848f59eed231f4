// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// time, input, the application, logging, sound kept as state, coroutine waits and saved values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;

		// Follows timeScale: it stands still while the game is paused.
		public static float time { get { return (float)Engine.time; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// The pointer is a touch, and the mouse as Unity makes it from a touch.
	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.pointer; } }

		public static bool GetMouseButton(int button) { return button == 0 && Engine.pointerDown; }

		public static int touchCount { get { return Engine.pointerDown || Engine.wasDown ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			TouchPhase phase = !Engine.wasDown ? TouchPhase.Began : !Engine.pointerDown ? TouchPhase.Ended
				: Engine.pointer != Engine.lastPointer ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { phase = phase, position = Engine.pointer };
		}

		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && Engine.keyUp; }
	}

	public enum ScreenOrientation { Portrait }

	public static class Screen
	{
		public static ScreenOrientation orientation;
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXEditor, WindowsPlayer, WindowsEditor }

	public static class Application
	{
		// Android unless the setting GAME_PLATFORM names another; a test may set it too.
		public static RuntimePlatform platform = PlatformSetting();
		public static int targetFrameRate;

		internal static RuntimePlatform PlatformSetting()
		{
			RuntimePlatform p;
			return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out p) ? p : RuntimePlatform.Android;
		}

		// The player ends the run, with OnApplicationQuit, once this frame is done.
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message == null ? "Null" : message.ToString()); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForFixedUpdate : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	// A blank placeholder: there is no sound device.
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, mute, isPlaying;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	// Saved values, kept in a file so that they survive a restart of the player.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3) values[parts[0]] = parts[1] == "int" ? (object)int.Parse(parts[2]) : parts[2];
			}
		}

		static void Save()
		{
			File.WriteAllLines(file, values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : "string") + "\t" + v.Value));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }

		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }

		public static void SetInt(string key, int value) { values[key] = value; Save(); }

		public static void SetString(string key, string value) { values[key] = value; Save(); }

		public static void DeleteAll() { values.Clear(); Save(); }
	}
}
