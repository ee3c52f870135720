/*
 * Stand-in for Unity's device services: RuntimePlatform, SystemInfo, NetworkReachability, Handheld
 * (full-screen movies, which are not shown), TouchScreenKeyboard, AndroidJavaClass (no Java here,
 * it does nothing) and ThreadPriority. Only the members the game calls.
 */
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Stand-in"; }
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		None,
		AspectFit,
		AspectFill,
		Fill
	}

	public static class Handheld
	{
		// The movie is not shown; like Unity, the call returns when it is over.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return true;
		}
	}

	public class TouchScreenKeyboard
	{
		public static bool hideInput;
	}

	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className)
		{
		}

		public void Dispose()
		{
		}
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}
}
