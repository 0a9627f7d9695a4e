using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The detail meshes of one pack (grass, stones, bushes) in a quad tree over the ground plane, so
/// only the leaves near the player are built into meshes. A pack is the resource file
/// detailPacks/(packName), little-endian binary:
///   int meshCount; per mesh: int materialIndex, int vertexCount, vertexCount * (x, y, z, u, v),
///   int indexCount, indexCount * int
///   int instanceCount; per instance: int meshIndex, x, y, z, rotY, scale, r, g, b (floats)
/// </summary>
public class QuadTreeStream
{
	public static string RESOURCE_BASE = "detailPacks/";
	public static int DEFAULT_INSTANCES_PER_NODE = 32;

	public string stats = string.Empty;

	protected QuadNode root;
	protected List<Mesh> listMeshes = new List<Mesh>();
	protected List<int> listMaterialIndex = new List<int>();
	protected MeshInstance[] meshInstances = new MeshInstance[0];
	protected int instancesPerNode = DEFAULT_INSTANCES_PER_NODE;

	public Mesh getMesh(int meshIndex)
	{
		return listMeshes[meshIndex];
	}

	public int getMaterialIndex(int meshIndex)
	{
		return listMaterialIndex[meshIndex];
	}

	public int getInstancesPerNode()
	{
		return instancesPerNode;
	}

	public MeshInstance[] getMeshInstances()
	{
		return meshInstances;
	}

	/// <summary>
	/// Reads the pack and builds the tree. detailLevel (0..1) keeps that share of the instances,
	/// always the same ones. A missing pack gives an empty tree.
	/// </summary>
	public void loadFromResourceFile(string packName, float detailLevel, bool fadeIn, DetailPack pack)
	{
		root = null;
		listMeshes.Clear();
		listMaterialIndex.Clear();
		meshInstances = new MeshInstance[0];
		if (pack != null && pack.meshesPerNode > 0) {
			instancesPerNode = pack.meshesPerNode;
		}

		TextAsset asset = Resources.Load(RESOURCE_BASE + packName) as TextAsset;
		if (asset == null) {
			Debug.LogWarning("Detail pack not found: " + packName);
			return;
		}

		byte[] bytes = asset.bytes;
		List<MeshInstance> listInstances = new List<MeshInstance>();
		using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes))) {
			int meshCount = reader.ReadInt32();
			for (int m = 0; m < meshCount; m++) {
				listMaterialIndex.Add(reader.ReadInt32());
				int vertexCount = reader.ReadInt32();
				Vector3[] vertices = new Vector3[vertexCount];
				Vector2[] uv = new Vector2[vertexCount];
				for (int v = 0; v < vertexCount; v++) {
					vertices[v] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
					uv[v] = new Vector2(reader.ReadSingle(), reader.ReadSingle());
				}
				int indexCount = reader.ReadInt32();
				int[] triangles = new int[indexCount];
				for (int i = 0; i < indexCount; i++) {
					triangles[i] = reader.ReadInt32();
				}
				Mesh mesh = new Mesh();
				mesh.name = packName + "_" + m;
				mesh.vertices = vertices;
				mesh.uv = uv;
				mesh.triangles = triangles;
				listMeshes.Add(mesh);
			}

			int instanceCount = reader.ReadInt32();
			for (int i = 0; i < instanceCount; i++) {
				int meshIndex = reader.ReadInt32();
				Vector3 pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				float rotY = reader.ReadSingle();
				float scale = reader.ReadSingle();
				Color color = new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), 1f);
				if (meshIndex < 0 || meshIndex >= meshCount || !isKept(i, detailLevel)) {
					continue;
				}
				listInstances.Add(new MeshInstance(meshIndex, pos, rotY, scale, color));
			}
		}
		meshInstances = listInstances.ToArray();

		if (pack != null) {
			pack.totalMeshes = meshInstances.Length;
			pack.totalFileSize = bytes.Length;
		}

		if (meshInstances.Length > 0) {
			float minX = float.MaxValue, minZ = float.MaxValue, maxX = float.MinValue, maxZ = float.MinValue;
			foreach (MeshInstance mi in meshInstances) {
				minX = Mathf.Min(minX, mi.position.x);
				minZ = Mathf.Min(minZ, mi.position.z);
				maxX = Mathf.Max(maxX, mi.position.x);
				maxZ = Mathf.Max(maxZ, mi.position.z);
			}
			root = new QuadNode(this, minX, minZ, maxX, maxZ, 0);
			root.build(new List<MeshInstance>(meshInstances), fadeIn);
		}

		if (pack != null) {
			pack.onMeshInstancesLoaded(meshInstances);
		}
	}

	/// <summary>
	/// Spreads the kept share evenly through the file by a fixed hash of the index.
	/// </summary>
	protected static bool isKept(int index, float detailLevel)
	{
		if (detailLevel >= 1f) {
			return true;
		}
		uint h = (uint)index * 2654435761u;
		return (h % 1000u) < (uint)(detailLevel * 1000f);
	}

	/// <summary>
	/// Reports leaves coming within radius of pos as active and leaves falling out of it as
	/// inactive.
	/// </summary>
	public void traverse(QuadTreeStreamHandler handler, Vector3 pos, float radius)
	{
		QuadNode.queryDistanceCalcs = 0;
		if (root != null) {
			root.traverse(handler, pos, radius);
		}
	}

	public void calcStats()
	{
		int[] counts = new int[4];
		if (root != null) {
			root.countNodes(counts);
		}
		stats = "QuadTreeStream meshes: " + listMeshes.Count + ", instances: " + meshInstances.Length +
			", nodes: " + counts[0] + ", leaves: " + counts[1] + ", max depth: " + counts[2] + ", vertices: " + counts[3];
	}
}
