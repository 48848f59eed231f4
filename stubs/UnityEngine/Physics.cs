// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// 2D colliders, used for taps and for finding room to spawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual bool Contains(Vector2 point) { return false; }

		internal virtual bool Overlaps(Vector2 point, float radius) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;

		// The size starts as the renderer's bounds, in the object's own scale.
		internal void FitRenderer()
		{
			Renderer r = renderer;
			if (r == null) return;
			Vector3 local = Vector3.Unscale(r.bounds.size, Abs(transform.lossyScale));
			size = new Vector2(local.x, local.y);
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		Vector2 Half()
		{
			Vector3 scale = transform.lossyScale;
			return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
		}

		internal override bool Contains(Vector2 point)
		{
			Vector2 half = Half();
			Vector3 c = transform.position;
			return Math.Abs(point.x - c.x) <= half.x && Math.Abs(point.y - c.y) <= half.y;
		}

		internal override bool Overlaps(Vector2 point, float radius)
		{
			Vector2 half = Half();
			Vector3 c = transform.position;
			float dx = Math.Max(Math.Abs(point.x - c.x) - half.x, 0), dy = Math.Max(Math.Abs(point.y - c.y) - half.y, 0);
			return dx * dx + dy * dy <= radius * radius;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		float WorldRadius()
		{
			Vector3 scale = transform.lossyScale;
			return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
		}

		internal override bool Contains(Vector2 point) { return Overlaps(point, 0); }

		internal override bool Overlaps(Vector2 point, float r) { return Vector2.Distance(point, transform.position) <= WorldRadius() + r; }
	}

	public static class Physics2D
	{
		// A collider that overlaps the circle, or null.
		public static Collider2D OverlapCircle(Vector2 point, float radius)
		{
			return Engine.Components().OfType<Collider2D>().FirstOrDefault(c => c.enabled && c.Overlaps(point, radius));
		}
	}
}
