/*
 * Stand-in for Unity's Random: a seeded System.Random behind Unity's calls. Range with ints leaves
 * out the maximum; with floats both ends can come up. Only the members the game calls.
 */
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = System.Environment.TickCount;
		static System.Random generator = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		// A float from 0 to 1, both included.
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (min < max)
			{
				return generator.Next(min, max);
			}
			// Reversed bounds: Unity then returns a value in (max, min].
			return generator.Next(max + 1, min + 1);
		}
	}
}
