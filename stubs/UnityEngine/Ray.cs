/*
 * Stand-in for Unity's Ray and Ray2D: an origin and a unit direction. Only the members the game calls.
 */
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}
	}

	public struct Ray2D
	{
		Vector2 m_Origin;
		Vector2 m_Direction;

		public Ray2D(Vector2 origin, Vector2 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector2 origin { get { return m_Origin; } }
		public Vector2 direction { get { return m_Direction; } }
	}
}
