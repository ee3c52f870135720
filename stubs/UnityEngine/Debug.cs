/*
 * Stand-in for UnityEngine.Debug: log lines go to the console; the drawing calls draw nothing.
 */
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild = true;

		public static void Log(object message) { Write("Log", message); }
		/// <summary>
		/// The context is ignored; Unity links the message to that object.
		/// </summary>
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }

		static void Write(string level, object message)
		{
			Console.WriteLine("[" + level + "] " + message);
		}

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		/// <summary>
		/// Does nothing here; Unity pauses the editor's play mode.
		/// </summary>
		public static void Break() { }
	}
}
