// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// objects, components, game objects and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal int id = NewId();
		static int lastId;

		internal static int NewId() { return ++lastId; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public override bool Equals(object o) { return o is null ? destroyed : ReferenceEquals(this, o); }

		public override int GetHashCode() { return id; }

		/// <summary>
		/// Gives only the name, where Unity's ToString adds the object's type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a game object or a component can be copied here, since any other Object fails
			// this cast, whereas Unity's Instantiate also clones assets such as materials.
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject copy = source.CopyTree(null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Enter();
			if (original is Component) return copy.components[source.components.IndexOf((Component)original)];
			return copy;
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static Object[] FindObjectsOfType(Type type) { return TypedArray(type, Engine.Components().Where(c => type.IsInstanceOfType(c))); }

		// An array of the asked type, as the scripts cast it to one.
		internal static Component[] TypedArray(Type type, IEnumerable<Component> found)
		{
			Component[] items = found.ToArray();
			Array result = Array.CreateInstance(type, items.Length);
			Array.Copy(items, result, items.Length);
			return (Component[])result;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public Renderer renderer { get { return owner.renderer; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public Component GetComponent(string type) { return owner.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		// A copy of this component for another object; engine parts with their own state deepen it.
		internal virtual Component CopyFor(GameObject target)
		{
			Component copy = (Component)MemberwiseClone();
			copy.owner = target;
			copy.id = NewId();
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Transform t = new Transform();
			t.owner = this;
			components.Add(t);
			if (inScene) Enter();
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Always true in this stub, whereas Unity's activeSelf turns false after SetActive(false).
		/// </summary>
		public bool activeSelf { get { return true; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (c is BoxCollider2D) ((BoxCollider2D)c).FitRenderer();
			if (inScene) Engine.Awake(c);
			return c;
		}

		public Component AddComponent(string type) { return AddComponent(Engine.FindType(type)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		// A name matches the component's class or any class it derives from.
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => {
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true;
				return false;
			});
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, found);
			return TypedArray(type, found);
		}

		static void Collect(GameObject g, Type type, List<Component> found)
		{
			found.AddRange(g.components.Where(c => type.IsInstanceOfType(c)));
			foreach (Transform child in g.transform.children) Collect(child.gameObject, type, found);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, and inactive objects count too,
		/// whereas Unity throws for an undefined tag and searches active objects only.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.scene.FirstOrDefault(g => g.tag == tag); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		// Copies this object, its components and its children, outside the scene.
		internal GameObject CopyTree(Transform parent)
		{
			GameObject copy = new GameObject(name, false);
			copy.tag = tag;
			Transform t = copy.transform;
			t.local = transform.local;
			t.localScale = transform.localScale;
			t.rotation = transform.rotation;
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			foreach (Component c in components.Skip(1)) copy.components.Add(c.CopyFor(copy));
			foreach (Transform child in transform.children) child.gameObject.CopyTree(t);
			return copy;
		}

		// Puts this object and its children in the scene and wakes their components.
		internal void Enter()
		{
			List<GameObject> tree = new List<GameObject>();
			Gather(this, tree);
			foreach (GameObject g in tree) { g.inScene = true; Engine.scene.Add(g); }
			foreach (GameObject g in tree) foreach (Component c in g.components.ToList()) Engine.Awake(c);
		}

		static void Gather(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform child in g.transform.children) Gather(child.gameObject, tree);
		}
	}

	// Children keep their place relative to their parent; rotation is kept but not applied.
	public class Transform : Component
	{
		internal Vector3 local;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local); }
			set { local = parentTransform == null ? value : Vector3.Unscale(value - parentTransform.position, parentTransform.lossyScale); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position, scale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				localScale = value == null ? scale : Vector3.Unscale(scale, value.lossyScale);
			}
		}

		/// <summary>
		/// Matches only a direct child's exact name, whereas Unity's Find also follows a path such
		/// as parent/child down the hierarchy.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
	}
}
