// Stand-in for the Unity engine's AsyncOperation (progress of a background operation; coroutines can yield it).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
