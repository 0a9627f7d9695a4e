// Stand-in for the Unity engine's Mesh and MeshFilter: the mesh keeps its vertex data (copied in and out, as the engine does); nothing is uploaded or drawn.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];

		// The MeshFilter whose own copy this is (set by MeshFilter.mesh), else null.
		internal MeshFilter owner;

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = copy(value); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])norms.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvs.Clone(); }
			set { uvs = copy(value); }
		}

		public Color[] colors
		{
			get { return (Color[])cols.Clone(); }
			set { cols = copy(value); }
		}

		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set { tris = copy(value); }
		}

		public int vertexCount { get { return verts.Length; } }

		public void Clear()
		{
			verts = new Vector3[0];
			norms = new Vector3[0];
			uvs = new Vector2[0];
			cols = new Color[0];
			tris = new int[0];
		}

		// Face normals of the triangles, summed at each vertex and normalised.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		internal Mesh copyMesh()
		{
			Mesh m = new Mesh();
			m.name = name;
			m.verts = verts;
			m.norms = norms;
			m.uvs = uvs;
			m.cols = cols;
			m.tris = tris;
			return m;
		}

		static T[] copy<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// Like the engine: the first access replaces the shared mesh with this filter's own copy.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh();
				if (sharedMesh.owner != this)
				{
					sharedMesh = sharedMesh.copyMesh();
					sharedMesh.owner = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
