/*
 * Stand-in for Unity's Screen: a fixed 1024x768 screen. Resolution and SleepTimeout go with it.
 * Only the members the game calls.
 */
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static int width
		{
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
