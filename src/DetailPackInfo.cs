using UnityEngine;

/// <summary>
/// Pooled detail mesh holder. state is 1 while it is assigned to a node and fading in, 2 once fully
/// faded in, and 0 when it is cleared and hidden.
/// </summary>
public class DetailPackInfo
{
	public GameObject obj;
	public MeshRenderer meshRenderer;
	public Mesh mesh;
	public QuadNode node;
	
	public int state;
	
	public DetailPackInfo(GameObject obj, MeshRenderer mr, Mesh m)
	{
		this.obj = obj;
		this.meshRenderer = mr;
		this.mesh = m;
	}
	
	public void setNode(QuadNode node)
	{
		this.node = node;
		obj.SetActive(true);
		state = 1;
	}
	
	public void clear()
	{
		node = null;
		obj.SetActive(false);
		state = 0;
	}
}
