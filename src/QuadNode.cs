using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A square of a QuadTreeStream on the ground plane. Inner nodes have four children; leaves hold
/// mesh instances and their vertex colours, whose alpha fades a leaf in.
/// </summary>
public class QuadNode
{
	public static int MAX_DEPTH = 8;
	/// <summary>
	/// Distance tests made by the last traversal.
	/// </summary>
	public static int queryDistanceCalcs;

	public float minX;
	public float minZ;
	public float maxX;
	public float maxZ;
	public int depth;

	public QuadNode[] children;
	public List<MeshInstance> listInstances;
	public Color[] colors;
	public bool isActive;

	protected QuadTreeStream stream;
	protected bool anyActive;

	public QuadNode(QuadTreeStream stream, float minX, float minZ, float maxX, float maxZ, int depth)
	{
		this.stream = stream;
		this.minX = minX;
		this.minZ = minZ;
		this.maxX = maxX;
		this.maxZ = maxZ;
		this.depth = depth;
	}

	public bool isLeaf()
	{
		return children == null;
	}

	/// <summary>
	/// Splits into four until a node holds no more than the stream's instances per node or the
	/// depth limit is reached; leaves then get their vertex colours, alpha 0 when fading in.
	/// </summary>
	public void build(List<MeshInstance> instances, bool fadeIn)
	{
		if (instances.Count <= stream.getInstancesPerNode() || depth >= MAX_DEPTH) {
			listInstances = instances;
			int vertexCount = 0;
			foreach (MeshInstance mi in listInstances) {
				vertexCount += stream.getMesh(mi.meshIndex).vertexCount;
			}
			colors = new Color[vertexCount];
			int v = 0;
			foreach (MeshInstance mi in listInstances) {
				int n = stream.getMesh(mi.meshIndex).vertexCount;
				for (int i = 0; i < n; i++) {
					colors[v] = mi.color;
					colors[v].a = fadeIn ? 0f : 1f;
					v++;
				}
			}
			return;
		}

		float midX = 0.5f * (minX + maxX);
		float midZ = 0.5f * (minZ + maxZ);
		children = new QuadNode[] {
			new QuadNode(stream, minX, minZ, midX, midZ, depth + 1),
			new QuadNode(stream, midX, minZ, maxX, midZ, depth + 1),
			new QuadNode(stream, minX, midZ, midX, maxZ, depth + 1),
			new QuadNode(stream, midX, midZ, maxX, maxZ, depth + 1)
		};
		List<MeshInstance>[] parts = new List<MeshInstance>[4];
		for (int i = 0; i < 4; i++) {
			parts[i] = new List<MeshInstance>();
		}
		foreach (MeshInstance mi in instances) {
			int index = (mi.position.x < midX ? 0 : 1) + (mi.position.z < midZ ? 0 : 2);
			parts[index].Add(mi);
		}
		for (int i = 0; i < 4; i++) {
			children[i].build(parts[i], fadeIn);
		}
	}

	/// <summary>
	/// Distance on the ground plane from pos to this square, 0 inside it.
	/// </summary>
	public float getDistance(Vector3 pos)
	{
		queryDistanceCalcs++;
		float dx = Mathf.Max(0f, Mathf.Max(minX - pos.x, pos.x - maxX));
		float dz = Mathf.Max(0f, Mathf.Max(minZ - pos.z, pos.z - maxZ));
		return Mathf.Sqrt(dx * dx + dz * dz);
	}

	public void traverse(QuadTreeStreamHandler handler, Vector3 pos, float radius)
	{
		bool inRange = getDistance(pos) <= radius;

		if (isLeaf()) {
			if (listInstances.Count == 0) {
				return;
			}
			if (inRange && !isActive) {
				isActive = true;
				handler.onBecameActive(this);
			}
			else if (!inRange && isActive) {
				isActive = false;
				handler.onBecameInactive(this);
			}
			anyActive = isActive;
			return;
		}

		if (!inRange && !anyActive) {
			return;
		}
		anyActive = false;
		for (int i = 0; i < children.Length; i++) {
			if (inRange) {
				children[i].traverse(handler, pos, radius);
			}
			else {
				children[i].deactivateAll(handler);
			}
			anyActive |= children[i].anyActive;
		}
	}

	public void deactivateAll(QuadTreeStreamHandler handler)
	{
		if (!anyActive) {
			return;
		}
		if (isLeaf()) {
			isActive = false;
			handler.onBecameInactive(this);
		}
		else {
			for (int i = 0; i < children.Length; i++) {
				children[i].deactivateAll(handler);
			}
		}
		anyActive = false;
	}

	/// <summary>
	/// Builds the leaf's instances into one mesh in world space, with the material of its first
	/// instance's mesh. Without fading the colours go to full alpha.
	/// </summary>
	public void fillMesh(bool fadeIn, Material[] mat, MeshRenderer meshRenderer, Mesh mesh)
	{
		if (!fadeIn) {
			setAlphaAll(1f);
		}

		List<Vector3> vertices = new List<Vector3>(colors.Length);
		List<Vector2> uv = new List<Vector2>(colors.Length);
		List<int> triangles = new List<int>();
		foreach (MeshInstance mi in listInstances) {
			Mesh src = stream.getMesh(mi.meshIndex);
			int baseIndex = vertices.Count;
			Vector3[] srcVertices = src.vertices;
			Vector2[] srcUv = src.uv;
			for (int i = 0; i < srcVertices.Length; i++) {
				vertices.Add(mi.transformPoint(srcVertices[i]));
				uv.Add(i < srcUv.Length ? srcUv[i] : Vector2.zero);
			}
			foreach (int index in src.triangles) {
				triangles.Add(baseIndex + index);
			}
		}

		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.colors = colors;
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();

		if (mat != null && mat.Length > 0 && listInstances.Count > 0) {
			int matIndex = Mathf.Clamp(stream.getMaterialIndex(listInstances[0].meshIndex), 0, mat.Length - 1);
			meshRenderer.sharedMaterial = mat[matIndex];
		}
	}

	public void setAlphaAll(float alpha)
	{
		for (int i = 0; i < colors.Length; i++) {
			colors[i].a = alpha;
		}
	}

	public void addAlphaAll(float alpha)
	{
		for (int i = 0; i < colors.Length; i++) {
			colors[i].a = Mathf.Clamp01(colors[i].a + alpha);
		}
	}

	/// <summary>
	/// Adds this subtree to counts: [0] nodes, [1] leaves, [2] deepest level, [3] leaf vertices.
	/// </summary>
	public void countNodes(int[] counts)
	{
		counts[0]++;
		counts[2] = Mathf.Max(counts[2], depth);
		if (isLeaf()) {
			counts[1]++;
			counts[3] += colors.Length;
			return;
		}
		for (int i = 0; i < children.Length; i++) {
			children[i].countNodes(counts);
		}
	}
}
