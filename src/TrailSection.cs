using UnityEngine;

/// <summary>
/// One edge of a MeshTrail ribbon: its top (p1) and bottom (p2) in world space and when it was
/// stamped.
/// </summary>
public class TrailSection
{
	public Vector3 p1;
	public Vector3 p2;
	public float time;
}
