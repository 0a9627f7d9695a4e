// Stand-in for the Unity engine's Social API (no user is signed in to a game service).
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public static void ShowAchievementsUI() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The game imports this namespace; its only API is reached through Social.
	internal static class SocialPlatformsNamespace
	{
	}
}
