/*
 * Stand-in for Unity's physics: Rigidbody2D keeps its velocity, which the frame loop applies to the
 * transform each fixed step through FixedStep (no gravity, no collisions). Physics and Physics2D
 * queries hit nothing; ignored collider and layer pairs are kept. Collision2D and ForceMode2D go with them.
 * Only the members the game calls.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool fixedAngle;
		public float mass = 1f;
		public float angularDrag = 0.05f;

		public Vector2 position
		{
			get { return transform.position; }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// The velocity changes at once, even on a kinematic body; Unity applies the force in
			// the next physics step and ignores forces on kinematic bodies.
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		/// <summary>
		/// Torque is ignored here; in Unity it changes the body's angular velocity.
		/// </summary>
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
		}

		public void Sleep()
		{
		}

		public void WakeUp()
		{
		}

		/// <summary>
		/// True even after Sleep in this stub; in Unity a sleeping body reports false.
		/// </summary>
		public bool IsAwake()
		{
			return true;
		}

		// Called by the frame loop each fixed step.
		internal void FixedStep(float dt)
		{
			// A kinematic body stays put here even with a velocity; in Unity a kinematic
			// Rigidbody2D still moves by its velocity.
			if (isKinematic)
				return;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
		}
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public static class Physics2D
	{
		const int DefaultRaycastLayers = ~4;

		public static Vector2 gravity = new Vector2(0f, -9.81f);

		static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return default(RaycastHit2D);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit2D[0];
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return default(RaycastHit2D);
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit2D[0];
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return default(RaycastHit2D);
		}

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit2D[0];
		}

		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			return null;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			return new Collider2D[0];
		}

		public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			return 0;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return new Collider2D[0];
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
		{
			if (ignore)
				ignored.Add((collider1, collider2));
			else
			{
				ignored.Remove((collider1, collider2));
				ignored.Remove((collider2, collider1));
			}
		}

		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			return ignored.Contains((collider1, collider2)) || ignored.Contains((collider2, collider1));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
				ignoredLayers.Add((layer1, layer2));
			else
			{
				ignoredLayers.Remove((layer1, layer2));
				ignoredLayers.Remove((layer2, layer1));
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains((layer1, layer2)) || ignoredLayers.Contains((layer2, layer1));
		}
	}
}
