/*
 * Cut-scene event that moves the main camera to one named object's position and rotates it toward
 * a second named object's position, completing at once; both objects must exist when it activates.
 */
using UnityEngine;

public class EvtCameraPositionAndLookAt : CutSceneEvent 
{
	protected string	    objNamePos;
	protected string	    objNameLookAt;
	
	//-------------------------------------------------------
	public static EvtCameraPositionAndLookAt create(string objNamePos, string objNameLookAt)
	{
		EvtCameraPositionAndLookAt evt = (EvtCameraPositionAndLookAt)ScriptableObject.CreateInstance(typeof(EvtCameraPositionAndLookAt));
		evt.objNamePos = objNamePos;
		evt.objNameLookAt = objNameLookAt;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		Transform tPos = GameObject.Find(objNamePos).transform;
		Camera.main.transform.position = tPos.position;
		
		Transform tLook = GameObject.Find(objNameLookAt).transform;
		// The rotation is computed from the camera's new position, so the position has to be set
		// first.
		Camera.main.transform.rotation = Quaternion.LookRotation( tLook.position - Camera.main.transform.position);
		
		setComplete();
	}
}
