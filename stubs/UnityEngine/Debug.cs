// Stand-in for the Unity engine's Debug (log lines to standard output; drawing and breaks are a renderer's and an editor's work).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// This is fixed at false. Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }

		public static void LogFormat(string format, params object[] args) { Console.WriteLine(string.Format(format, args)); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message)
		{
			Engine.ErrorCount++;
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.ErrorCount++;
			Console.WriteLine("Exception: " + exception);
		}

		public static void Break() { }

		public static void DebugBreak() { }

		public static void DrawLine(Vector3 start, Vector3 end) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

		public static void DrawRay(Vector3 start, Vector3 dir) { }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
