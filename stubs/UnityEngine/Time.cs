/*
 * Stand-in for UnityEngine.Time: game time advanced by the frame loop, a fixed 50 frames a second
 * of simulated time, scaled by timeScale.
 */
namespace UnityEngine
{
	public static class Time
	{
		const float FrameSeconds = 0.02f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = FrameSeconds;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameSeconds;
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += FrameSeconds;
		}

		internal static void LevelLoaded()
		{
			timeSinceLevelLoad = 0f;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
