// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// the player loop that runs the scene frame by frame, its messages, coroutines, pointer and
// destruction. The player program and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const int ScreenWidth = 540, ScreenHeight = 960;
		const double FrameTime = 1 / 60.0;

		// Where Debug.Log and the stand-ins print.
		public static TextWriter Out = Console.Out;
		public static int frameCount;
		public static bool quitRequested;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static System.Random random = new System.Random(0);
		internal static double time, fixedBacklog;
		internal static int fixedSteps;
		internal static bool pointerDown, wasDown, keyUp;
		internal static Vector2 pointer, lastPointer;

		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static Collider2D pressed, hovered;

		// An empty scene at time 0, reading saved values from the given file.
		public static void Reset(string prefsFile)
		{
			scene.Clear(); unstarted.Clear(); doomed.Clear(); routines.Clear();
			time = fixedBacklog = 0;
			fixedSteps = frameCount = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			pointerDown = wasDown = keyUp = quitRequested = false;
			pressed = hovered = null;
			random = new System.Random(0);
			Application.platform = Application.PlatformSetting();
			Resources.Clear();
			PlayerPrefs.Load(prefsFile);
		}

		public static IEnumerable<GameObject> Scene { get { return scene.ToList(); } }

		internal static IEnumerable<Component> Components() { return scene.ToList().SelectMany(g => g.components.ToList()).Where(c => !c.destroyed); }

		// The pointer in screen pixels, from the bottom left; it is down until released.
		public static void Press(Vector2 pixel) { pointer = pixel; pointerDown = true; }

		public static void Move(Vector2 pixel) { pointer = pixel; }

		public static void Release() { pointerDown = false; }

		// The back key: Escape is released during the next frame.
		public static void Back() { keyUp = true; }

		// Sends a message such as OnApplicationPause to every script in the scene.
		public static void SendToAll(string message, params object[] args)
		{
			foreach (Component c in Components()) Send(c, message, args);
		}

		public static void Step()
		{
			frameCount++;
			Time.deltaTime = (float)(FrameTime * Time.timeScale);
			time += Time.deltaTime;
			fixedBacklog += Time.deltaTime;
			while (fixedBacklog >= FrameTime - 1e-9)
			{
				fixedBacklog -= FrameTime;
				fixedSteps++;
				Resume(r => r.wait is WaitForFixedUpdate && fixedSteps > r.fixedStep);
			}
			StartPending();
			MouseEvents();
			foreach (Component c in Components())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && b.enabled) Send(b, "Update");
			}
			Resume(r => !(r.wait is WaitForFixedUpdate || r.wait is WaitForEndOfFrame) && frameCount > r.frame && (!(r.wait is WaitForSeconds) || time >= r.until));
			StartPending();
			foreach (Component c in Components())
			{
				Animator a = c as Animator;
				if (a != null && a.enabled) a.Advance(Time.deltaTime);
			}
			Visibility();
			Flush();
			Resume(r => r.wait is WaitForEndOfFrame);
			Flush();
			wasDown = pointerDown;
			lastPointer = pointer;
			keyUp = false;
		}

		internal static Type FindType(string name)
		{
			Type type;
			if (!types.TryGetValue(name, out type))
			{
				type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				types[name] = type;
			}
			return type;
		}

		// Awake and then Main when a script is created; Start waits for the next start pass.
		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			b.started = false;
			Send(b, "Awake");
			Send(b, "Main");
			unstarted.Add(b);
		}

		// Start runs before a script's first Update, and again after the updates for the
		// scripts made during them, as Unity does before LateUpdate.
		static void StartPending()
		{
			for (int pass = 0; pass < 100 && unstarted.Any(b => b.enabled); pass++)
			{
				List<MonoBehaviour> batch = unstarted.Where(b => b.enabled).ToList();
				unstarted.RemoveAll(b => b.enabled);
				foreach (MonoBehaviour b in batch)
				{
					if (b.destroyed) continue;
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		// Calls a message by name whatever its access; a coroutine message is started. An
		// exception is printed and the frame goes on.
		internal static bool Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), message, args.Length);
			if (m == null || c.destroyed) return false;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, c.GetType().Name + "." + message);
			}
			return true;
		}

		static MethodInfo Method(Type type, string name, int argCount)
		{
			MethodInfo m;
			if (messages.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			messages[(type, name)] = m;
			return m;
		}

		internal static void Report(Exception e, string where)
		{
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
			Out.WriteLine(e.GetType().Name + ": " + e.Message + " (" + where + ") " + at.Trim());
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public object wait;
			public int frame, fixedStep;
			public double until;
		}

		// Runs a coroutine to its first yield at once; it stops when its script is destroyed.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			if (Advance(r)) routines.Add(r);
			return r.handle;
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { r.handle.done = true; return false; }
			}
			catch (Exception e)
			{
				Report(e, r.owner.GetType().Name + " coroutine");
				return false;
			}
			r.wait = r.body.Current;
			r.frame = frameCount;
			r.fixedStep = fixedSteps;
			if (r.wait is WaitForSeconds) r.until = time + ((WaitForSeconds)r.wait).seconds;
			return true;
		}

		static void Resume(Func<Routine, bool> ready)
		{
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || r.owner.gameObject.destroyed) { routines.Remove(r); continue; }
				bool go = r.wait is Coroutine ? ((Coroutine)r.wait).done : ready(r);
				if (go && !Advance(r)) routines.Remove(r);
			}
		}

		// Mouse messages to the collider under the pointer, as a touch screen gives them.
		static void MouseEvents()
		{
			bool down = pointerDown && !wasDown, up = !pointerDown && wasDown;
			Collider2D hit = pointerDown || up ? HitTest(pointer) : null;
			if (down)
			{
				pressed = hit;
				if (hit != null) SendTo(hit, "OnMouseDown");
			}
			if (pointerDown)
			{
				if (hit != hovered)
				{
					if (hovered != null) SendTo(hovered, "OnMouseExit");
					if (hit != null) SendTo(hit, "OnMouseEnter");
					hovered = hit;
				}
				if (pressed != null) SendTo(pressed, "OnMouseDrag");
			}
			if (up)
			{
				if (pressed != null) SendTo(pressed, "OnMouseUp");
				if (pressed != null && hit == pressed) SendTo(pressed, "OnMouseUpAsButton");
				pressed = hovered = null;
			}
		}

		static void SendTo(Component target, string message)
		{
			foreach (Component c in target.gameObject.components.ToList()) Send(c, message);
		}

		static readonly string[] layers = { "Background", "Default", "Foreground", "UI" };

		internal static int LayerRank(Renderer r)
		{
			if (r == null) return 1;
			int i = Array.FindIndex(layers, l => string.Equals(l, r.sortingLayerName, StringComparison.OrdinalIgnoreCase));
			return i < 0 ? 1 : i;
		}

		// The enabled collider under a screen point, through the camera drawn on top first, and
		// among colliders the one drawn on top, then the newest.
		internal static Collider2D HitTest(Vector2 pixel)
		{
			foreach (Camera cam in Cameras())
			{
				Vector3 world = cam.ScreenToWorldPoint(pixel);
				Collider2D hit = Components().OfType<Collider2D>().Where(c => c.enabled && c.Contains(world))
					.OrderByDescending(c => LayerRank(c.renderer))
					.ThenByDescending(c => c.renderer == null ? 0 : c.renderer.sortingOrder)
					.ThenByDescending(c => c.gameObject.id).FirstOrDefault();
				if (hit != null) return hit;
			}
			return null;
		}

		public static IEnumerable<Camera> Cameras()
		{
			return Components().OfType<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth).ToList();
		}

		// OnBecameVisible and OnBecameInvisible when a renderer's bounds come into or leave the
		// view of every enabled camera.
		static void Visibility()
		{
			IEnumerable<Camera> cams = Cameras();
			foreach (Renderer r in Components().OfType<Renderer>().ToList())
			{
				bool seen = cams.Any(cam => cam.Sees(r.bounds));
				if (seen == r.visible) continue;
				r.visible = seen;
				SendTo(r, seen ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		// Destroy takes effect at the end of the frame.
		internal static void Destroy(Object obj)
		{
			if (!(obj is null) && !doomed.Contains(obj)) doomed.Add(obj);
		}

		static void Flush()
		{
			while (doomed.Count > 0)
			{
				List<Object> batch = doomed.ToList();
				doomed.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g == null)
			{
				Component c = obj as Component;
				if (c != null && !(c is Transform)) Remove(c);
				return;
			}
			foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in g.components.Skip(1).ToList()) Remove(c);
			g.destroyed = g.transform.destroyed = true;
			if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
			scene.Remove(g);
		}

		static void Remove(Component c)
		{
			if (c.destroyed) return;
			if (c.gameObject.inScene) Send(c, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			unstarted.Remove(c as MonoBehaviour);
		}
	}
}
