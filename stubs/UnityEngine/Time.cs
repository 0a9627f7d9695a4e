// Stand-in for the Unity engine's Time (game, unscaled and real time, advanced by Engine once a frame).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static double unscaledValue;
		internal static double realtimeValue;
		static float scale = 1f;

		public static float time { get { return (float)timeValue; } }
		public static float unscaledTime { get { return (float)unscaledValue; } }
		public static float realtimeSinceStartup { get { return (float)realtimeValue; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		static Time() { Reset(); }

		internal static void Reset()
		{
			timeValue = unscaledValue = realtimeValue = 0;
			scale = 1f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			deltaTime = unscaledDeltaTime = smoothDeltaTime = Engine.FrameTime;
		}

		internal static void Advance()
		{
			deltaTime = Engine.FrameTime * scale;
			unscaledDeltaTime = Engine.FrameTime;
			smoothDeltaTime = smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			timeValue += deltaTime;
			unscaledValue += Engine.FrameTime;
			// realtimeSinceStartup grows by the fixed Engine.FrameTime on each Advance here, not
			// by wall-clock time as in Unity.
			realtimeValue += Engine.FrameTime;
			frameCount++;
		}
	}
}
