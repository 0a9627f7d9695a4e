// Stand-in for the Unity engine's navigation (NavMesh, NavMeshPath, NavMeshPathStatus, NavMeshHit): there is no baked mesh, so every path is the straight line from start to end.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete,
		PathPartial,
		PathInvalid
	}

	public struct NavMeshHit
	{
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// Fills path with the corners [start, end], complete.
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}
}
