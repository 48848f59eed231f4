// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// Resources.Load. Prefabs are built from the game's Resources/Prefabs.txt and animator
// controllers from Resources/Animators.txt; any other asset is a blank placeholder named after
// the last part of its path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, GameObject> prefabs;
		static Dictionary<string, RuntimeAnimatorController> controllers;

		internal static void Clear() { loaded.Clear(); prefabs = null; controllers = null; }

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			Object asset;
			if (!loaded.TryGetValue(key, out asset)) loaded[key] = asset = Find(path, type);
			return asset;
		}

		/// <summary>
		/// Always a one-item array holding a sprite, whereas Unity's LoadAll gives every asset
		/// found at the path, of any type.
		/// </summary>
		public static Object[] LoadAll(string path) { return new Object[] { Load(path, typeof(Sprite)) }; }

		static Object Find(string path, Type type)
		{
			Read();
			string name = path.Split('/').Last();
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && (type == null || !type.IsSubclassOf(typeof(Component))))
				return prefab;
			if (prefab != null) return prefab.GetComponent(type);
			if (type == null) type = Guess(path);
			if (type == typeof(RuntimeAnimatorController))
			{
				RuntimeAnimatorController c;
				return controllers.TryGetValue(name, out c) ? c : new RuntimeAnimatorController { name = name };
			}
			if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
			// Unity's Load gives null for a path with no asset, but here any Object type that is
			// not a component gets a new blank instance instead.
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = name;
			return blank;
		}

		// Without a type, the folder tells what kind of asset a path is.
		static Type Guess(string path)
		{
			string folder = path.Split('/')[0];
			if (folder == "Sounds" || folder == "Music") return typeof(AudioClip);
			if (folder == "Fonts") return typeof(Font);
			if (folder == "Animations") return typeof(RuntimeAnimatorController);
			if (folder == "Trace" || folder == "Splash Screen" || folder == "Pause Menu") return typeof(Texture2D);
			return typeof(Sprite);
		}

		static string DataFile(string name) { return Path.Combine(AppContext.BaseDirectory, "Resources", name); }

		static IEnumerable<string> Lines(string name)
		{
			return File.ReadAllLines(DataFile(name)).Where(l => l.Trim() != "" && !l.TrimStart().StartsWith("#"));
		}

		static void Read()
		{
			if (prefabs != null) return;
			controllers = new Dictionary<string, RuntimeAnimatorController>();
			foreach (string line in Lines("Animators.txt"))
			{
				string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				RuntimeAnimatorController c;
				if (!controllers.TryGetValue(t[0], out c)) controllers[t[0]] = c = new RuntimeAnimatorController { name = t[0] };
				if (t[1] == "start") c.first = t[3];
				else c.transitions.Add(new[] { t[1], t[2], t[3] });
			}
			prefabs = new Dictionary<string, GameObject>();
			List<GameObject> open = new List<GameObject>();
			foreach (string line in Lines("Prefabs.txt"))
			{
				int depth = line.Length - line.TrimStart('\t').Length;
				string[] halves = line.Trim().Split(':');
				string[] head = halves[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				GameObject g = new GameObject(head[0], false);
				if (depth == 0) prefabs[head[0]] = g;
				else g.transform.parent = open[depth - 1].transform;
				open.RemoveRange(depth, open.Count - depth);
				open.Add(g);
				float[] n = head.Skip(1).Where(h => !h.StartsWith("#")).Select(h => float.Parse(h, CultureInfo.InvariantCulture)).ToArray();
				if (n.Length >= 2) g.transform.local = new Vector3(n[0], n[1], 0);
				if (n.Length >= 4) g.transform.localScale = new Vector3(n[2], n[3], 1);
				string tag = head.FirstOrDefault(h => h.StartsWith("#"));
				if (tag != null) g.tag = tag.Substring(1);
				foreach (string spec in halves.Skip(1).SelectMany(h => h.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)))
					Build(g, spec.Split('=')[0], spec.Contains("=") ? spec.Split('=')[1] : null);
			}
		}

		// A component of a prefab; its argument names an Animator's controller or a TextMesh's
		// text, and a SpriteRenderer gets a blank sprite named after the object.
		static void Build(GameObject g, string type, string argument)
		{
			Component c = g.AddComponent(type);
			if (c is SpriteRenderer) ((SpriteRenderer)c).sprite = new Sprite { name = argument ?? g.name };
			if (c is TextMesh) ((TextMesh)c).text = argument ?? "";
			if (c is Animator && argument != null) ((Animator)c).runtimeAnimatorController = controllers[argument];
		}
	}
}
