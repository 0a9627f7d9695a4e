/*
 * Cut-scene event that finds an object by name, puts the main camera range units along that
 * object's forward and height above it, then turns the camera to look at the raised point,
 * completing at once.
 */
using UnityEngine;

public class EvtCameraLookAtObject : CutSceneEvent 
{
	protected string 	objName;
	protected float		range = 3;
	protected float		height = 1.5f;

	//-------------------------------------------------------
	public static EvtCameraLookAtObject create(string objName, float height, float range)
	{
		EvtCameraLookAtObject evt = (EvtCameraLookAtObject)ScriptableObject.CreateInstance(typeof(EvtCameraLookAtObject));
		evt.objName = objName;
		evt.range = range;
		evt.height = height;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		// The named object must exist and be active, since GameObject.Find only returns active
		// objects.
		Transform t = GameObject.Find (objName).transform;
		Camera.main.transform.position = t.position + new Vector3(0, height, 0) + range * t.forward;
		Camera.main.transform.rotation = Quaternion.LookRotation(t.position + new Vector3(0, height, 0) - Camera.main.transform.position);
		setComplete();
	}
}
