/*
 * Stand-in for UnityEngine.Application: the loaded scene's name, scene loading (done by Engine at
 * the end of the frame), the data folder (GAME_DATA_PATH, else ./persistent), the platform and Quit
 * (the game ends with the frame, PlayerPrefs written).
 */
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying = true;
		public static bool isEditor = false;
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent" : path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name, false, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.LoadLevel(name, false, op);
			return op;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.LoadLevel(name, true, op);
			return op;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}
}
