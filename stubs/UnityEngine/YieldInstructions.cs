// Stand-in for the Unity engine's coroutine handle and the yield instructions a coroutine can wait on.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Waits this many seconds of scaled game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Waits this many seconds of real (unscaled) time.
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		public float waitTime;

		public WaitForSecondsRealtime(float time) { waitTime = time; }
	}

	// Resumes after LateUpdate of the frame.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Resumes on the next frame.
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A running coroutine; yielding it waits until it has finished.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Engine.Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal object waitTarget;

		internal Coroutine() { }
	}
}
