using UnityEngine;

/// <summary>
/// One placed copy of a detail pack mesh: which mesh, where, turned how far about the up axis, how
/// large, and its vertex tint.
/// </summary>
public class MeshInstance
{
	public int meshIndex;
	public Vector3 position;
	public float rotY;
	public float scale = 1f;
	public Color color = Color.white;

	public MeshInstance(int meshIndex, Vector3 position, float rotY, float scale, Color color)
	{
		this.meshIndex = meshIndex;
		this.position = position;
		this.rotY = rotY;
		this.scale = scale;
		this.color = color;
	}

	/// <summary>
	/// A point of the mesh in world space.
	/// </summary>
	public Vector3 transformPoint(Vector3 p)
	{
		return position + Quaternion.Euler(0f, rotY, 0f) * (p * scale);
	}
}
