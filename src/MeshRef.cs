/*
 * Holds a GameObject, its Mesh and the colors read at construction.
 */
using UnityEngine;

public class MeshRef
{
	public GameObject obj;

	public Mesh mesh;

	public Color[] colors;

	public MeshRef(GameObject obj, Mesh mesh)
	{
		this.obj = obj;
		this.mesh = mesh;
		colors = mesh.colors;
	}
}
