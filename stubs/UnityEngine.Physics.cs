// Stand-in for Unity's physics as the game uses it: gravity settings, colliders, rigidbodies and
// joints, and point queries. There is no simulation: a ray or point query hits the enabled
// collider of an active object whose bounds hold the point, nearest to the camera (lowest z) first.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual bool Holds(Vector2 p) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override bool Holds(Vector2 p) { return Physics.InBox(transform, size, p); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public override bool Holds(Vector2 p) { return Physics.InCircle(transform, radius, p); }
	}

	public class Collider2D : Behaviour
	{
		public virtual bool Holds(Vector2 p) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override bool Holds(Vector2 p) { return Physics.InBox(transform, size, p); }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override bool Holds(Vector2 p) { return Physics.InCircle(transform, radius, p); }
	}

	public class Rigidbody : Component { }
	public class HingeJoint : Component { public Rigidbody connectedBody; }
	public class Collision { public Vector3 relativeVelocity; }
	public class Collision2D { public Vector2 relativeVelocity; }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			// Only the x and y of origin are tested, as a point; direction and maxDistance are
			// ignored, unlike Unity, which casts along the direction for up to maxDistance.
			hit = new RaycastHit { collider = Hits<Collider>(c => c.enabled && c.Holds(origin)) };
			return hit.collider != null;
		}

		internal static T Hits<T>(System.Func<T, bool> holds) where T : Component
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
				.Where(holds).OrderBy(c => c.transform.position.z).FirstOrDefault();
		}

		internal static bool InBox(Transform t, Vector3 size, Vector2 p)
		{
			Vector3 c = t.position, s = t.lossyScale;
			return System.Math.Abs(p.x - c.x) <= System.Math.Abs(size.x * s.x) / 2 && System.Math.Abs(p.y - c.y) <= System.Math.Abs(size.y * s.y) / 2;
		}

		internal static bool InCircle(Transform t, float radius, Vector2 p)
		{
			Vector3 c = t.position, s = t.lossyScale;
			return Vector3.Distance(new Vector3(c.x, c.y), p) <= radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Physics.Hits<Collider2D>(c => c.enabled && c.Holds(point));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// The direction is ignored, so this is a point test at origin, unlike Unity, which
			// casts a ray from origin along direction.
			return new RaycastHit2D { collider = OverlapPoint(origin) };
		}
	}
}
