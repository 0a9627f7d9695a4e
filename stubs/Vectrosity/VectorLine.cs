// Stand-in for the Vectrosity plug-in (screen-space vector lines): a VectorLine keeps its points on an object with a renderer; Draw draws nothing.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType
	{
		Continuous,
		Discrete
	}

	public class VectorLine
	{
		public Vector2[] points2;
		public GameObject vectorObject;
		public float lineWidth;
		public LineType lineType;

		// Makes the line's object (named name) with a renderer using material; points is kept as the line's array.
		public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType)
		{
			points2 = points ?? new Vector2[0];
			lineWidth = width;
			this.lineType = lineType;
			vectorObject = new GameObject(name);
			vectorObject.AddComponent<MeshFilter>();
			vectorObject.AddComponent<MeshRenderer>().sharedMaterial = material;
		}

		// A points array of newCount points, keeping those that fit.
		public void Resize(int newCount)
		{
			System.Array.Resize(ref points2, newCount);
		}

		public void Resize(Vector2[] newPoints)
		{
			points2 = newPoints ?? new Vector2[0];
		}

		public void ZeroPoints()
		{
			for (int i = 0; i < points2.Length; i++) points2[i] = Vector2.zero;
		}

		// Would build the line's mesh from points2; nothing is drawn here.
		public void Draw()
		{
		}
	}
}
