// Stand-in for the Unity engine's renderers (Renderer, MeshRenderer, ParticleSystemRenderer, LineRenderer, TrailRenderer): they keep what is set on them and draw nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled = true;
		public bool receiveShadows = true;
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

		public bool castShadows
		{
			get { return shadowCastingMode != ShadowCastingMode.Off; }
			set { shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; }
		}

		// The world box of the MeshFilter's vertices on this object, else a unit cube scaled by the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Vector3[] v = mf != null && mf.sharedMesh != null ? mf.sharedMesh.vertices : null;
				if (v == null || v.Length == 0) return new Bounds(transform.position, transform.lossyScale);
				Bounds b = new Bounds(transform.TransformPoint(v[0]), Vector3.zero);
				for (int i = 1; i < v.Length; i++) b.Encapsulate(transform.TransformPoint(v[i]));
				return b;
			}
		}

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { setFirst(value); }
		}

		// Like the engine: the first access replaces the shared material with this renderer's own copy.
		public Material material
		{
			get
			{
				if (mats.Length == 0 || mats[0] == null) setFirst(new Material());
				if (mats[0].owner != this) setFirst(ownCopy(mats[0]));
				return mats[0];
			}
			set { setFirst(value); }
		}

		// A new array of this renderer's own copies, one a material slot.
		public Material[] materials
		{
			get
			{
				Material[] own = (Material[])mats.Clone();
				for (int i = 0; i < own.Length; i++)
				{
					if (own[i] != null && own[i].owner != this) own[i] = ownCopy(own[i]);
				}
				mats = own;
				return (Material[])own.Clone();
			}
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		Material ownCopy(Material m)
		{
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			copy.owner = this;
			return copy;
		}

		void setFirst(Material m)
		{
			Material[] next = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
			next[0] = m;
			mats = next;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth = 1f;
		public float endWidth = 1f;

		public void SetVertexCount(int count)
		{
			Vector3[] next = new Vector3[count];
			System.Array.Copy(positions, next, System.Math.Min(count, positions.Length));
			positions = next;
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}
}
