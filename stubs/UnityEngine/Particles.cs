/*
 * Stand-in for Unity's ParticleSystem: keeps its settings and emits nothing, so it never has live
 * particles. Only the members the game calls.
 */
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool loop = true;
		public float startRotation;

		public bool IsAlive()
		{
			return false;
		}

		public void Play()
		{
		}
	}
}
