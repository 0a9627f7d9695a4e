// Stand-in for the Unity engine's RaycastHit (what a physics query hit and where).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}
}
