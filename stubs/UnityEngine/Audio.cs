/*
 * Stand-in for Unity's AudioSource and AudioClip: they keep the clip and volume set on them and play
 * nothing, so a played clip is over at once and a source is never playing. Only the members the game
 * calls.
 */
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void Pause()
		{
		}

		public void Stop()
		{
		}
	}
}
