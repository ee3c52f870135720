/*
 * Stand-in for Unity's RaycastHit and RaycastHit2D: what a physics query hit. The stand-in's queries
 * hit nothing, so a hit is usually the default one: no collider, and a RaycastHit2D that tests false.
 * Only the members the game calls.
 */
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}
}
