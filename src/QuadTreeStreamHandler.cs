/// <summary>
/// Told by a QuadTreeStream traversal which leaf nodes come into and go out of range.
/// </summary>
public interface QuadTreeStreamHandler
{
	void onBecameActive(QuadNode node);
	void onBecameInactive(QuadNode node);
	void onMeshInstancesLoaded(MeshInstance[] meshInstances);
}
