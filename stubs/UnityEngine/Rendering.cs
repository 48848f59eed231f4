// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// cameras and renderers. Nothing is drawn; sizes and places are kept so that bounds, taps and
// visibility work, and the player prints what a camera would show.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float depth;

		public int pixelWidth { get { return Engine.ScreenWidth; } }

		public int pixelHeight { get { return Engine.ScreenHeight; } }

		public float aspect { get { return pixelWidth / (float)pixelHeight; } }

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get { return Engine.scene.Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x * 2 - 1) * orthographicSize * aspect, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 v) { return ViewportToWorldPoint(new Vector3(v.x / pixelWidth, v.y / pixelHeight, v.z)); }

		internal bool Sees(Bounds b)
		{
			Vector3 p = transform.position, e = b.extents;
			float w = orthographicSize * aspect, h = orthographicSize;
			return Math.Abs(b.center.x - p.x) <= w + Math.Abs(e.x) && Math.Abs(b.center.y - p.y) <= h + Math.Abs(e.y);
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
		internal bool visible;
		Material shared;

		public Material material { get { return shared ?? (shared = new Material()); } }

		// A text is about half as wide as it is high per letter, a tenth of its font size high
		// per line, before the object's scale.
		public virtual Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				Vector3 scale = transform.lossyScale;
				if (text == null || string.IsNullOrEmpty(text.text)) return new Bounds(transform.position, new Vector3(0, 0, 0));
				string[] lines = text.text.Split('\n');
				float line = (text.fontSize == 0 ? 16 : text.fontSize) * 0.1f;
				return new Bounds(transform.position, new Vector3(lines.Max(l => l.Length) * line * 0.5f * Math.Abs(scale.x), lines.Length * line * Math.Abs(scale.y), 0));
			}
		}

		internal override Component CopyFor(GameObject target)
		{
			Renderer copy = (Renderer)base.CopyFor(target);
			if (shared != null) copy.shared = new Material { mainTexture = shared.mainTexture, renderQueue = shared.renderQueue };
			return copy;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// The sprite's size times the world scale, around the object's place.
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float size = sprite == null ? 0 : 1;
				return new Bounds(transform.position, new Vector3(Math.Abs(size * scale.x), Math.Abs(size * scale.y), 0));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Color color = Color.white;
		public float lineSpacing = 1;
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		internal float startWidth, endWidth;
		internal Vector3[] points = new Vector3[0];

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		public void SetVertexCount(int count) { Array.Resize(ref points, count); }

		public void SetPosition(int index, Vector3 position) { points[index] = position; }

		public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(0, 0, 0)); } }

		internal override Component CopyFor(GameObject target)
		{
			LineRenderer copy = (LineRenderer)base.CopyFor(target);
			copy.points = (Vector3[])points.Clone();
			return copy;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	// A blank placeholder of 1 x 1 world units: the game's art is not here.
	public class Sprite : Object { }

	public class Font : Object { }

	public enum TextAnchor { UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerRight }

	public enum TextAlignment { Left, Center, Right }

	public class GUIStyle
	{
		public static GUIStyle none { get { return new GUIStyle(); } }
	}
}
