// Stand-in for the Unity engine's Application (paths, platform, level loading, quit).
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		public static string persistentDataPath { get { return Folder(Engine.PersistentDataPath); } }
		public static string dataPath { get { return Folder(Path.Combine(Engine.PersistentDataPath, "data")); } }
		public static string temporaryCachePath { get { return Folder(Path.Combine(Engine.PersistentDataPath, "cache")); } }

		static string Folder(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}

		// The level is loaded by Engine at the end of the current frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void Quit() { Engine.QuitRequested = true; }
	}
}
