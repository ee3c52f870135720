/*
 * Stand-in for Unity's colliders (Collider, BoxCollider, SphereCollider, Collider2D, BoxCollider2D,
 * CircleCollider2D, EdgeCollider2D) and PhysicsMaterial2D: they keep their shape and switches;
 * nothing collides. Bounds are the shape placed at the transform's position and scale (rotation is
 * ignored). Only the members the game calls.
 */
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = Abs(transform.lossyScale);
				return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), Vector3.Scale(size, scale));
			}
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}

	public class SphereCollider : Collider
	{
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 extent = BoxCollider.Abs(new Vector3(size.x * scale.x, size.y * scale.y, 0f));
				return new Bounds(transform.position + new Vector3(center.x * scale.x, center.y * scale.y, 0f), extent);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = BoxCollider.Abs(transform.lossyScale);
				float d = 2f * radius * Mathf.Max(scale.x, scale.y);
				return new Bounds(transform.position, new Vector3(d, d, 0f));
			}
		}
	}

	public class EdgeCollider2D : Collider2D
	{
	}

	public class PhysicsMaterial2D : Object
	{
	}
}
