/*
 * Draws the sky mesh every frame with Graphics.DrawMesh at the object's x and z. Its height
 * follows the main actor plus yOffset when an actor exists; otherwise it keeps the height captured
 * in Start.
 */
using UnityEngine;

public class CameraSky : MonoBehaviour 
{
	public Mesh skyMesh;
	public Material skyMaterial;
	
	public float yOffset = -50f;
	
	protected Transform myTransform;
	protected Vector3 pos;
	
	void Start() 
	{
		myTransform = transform;
		pos = transform.position;
	}
	
	void LateUpdate() 
	{
		pos.x = myTransform.position.x;
		pos.z = myTransform.position.z;
		if (PlayerDataMgr.instance!=null && PlayerDataMgr.instance.mainActor!=null) {
			pos.y = PlayerDataMgr.instance.mainActor.myTransform.position.y + yOffset;
		}
		drawSky();
	}
	
	private void drawSky()
	{
		skyMaterial.SetPass(0);
		Graphics.DrawMesh(skyMesh, pos, Quaternion.Euler(270f, 0f, 0f), skyMaterial, gameObject.layer);
	}
}
