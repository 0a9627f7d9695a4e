/*
 * Cut-scene event that switches CameraMgr to a chosen mode by assigning cameraModeId, completing
 * in the same step.
 */
using UnityEngine;

public class EvtCameraMode : CutSceneEvent 
{
	protected CameraMgr.Mode	camMode;
	
	//-------------------------------------------------------
	public static EvtCameraMode create(CameraMgr.Mode camMode)
	{
		EvtCameraMode evt = (EvtCameraMode)ScriptableObject.CreateInstance(typeof(EvtCameraMode));
		evt.camMode = camMode;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		CameraMgr.instance.cameraModeId = camMode;
		setComplete();
	}
}
