/*
 * Cut-scene event that pops the game manager's saved camera mode, then resets the mode that is
 * current afterwards, and completes.
 */
using UnityEngine;

public class EvtCameraModeRestore : CutSceneEvent 
{
	//-------------------------------------------------------
	public static EvtCameraModeRestore create()
	{
		EvtCameraModeRestore evt = (EvtCameraModeRestore)ScriptableObject.CreateInstance(typeof(EvtCameraModeRestore));
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		MyGameMgr.getInstance().popCameraMode();
		// The reset runs after the pop, so it applies to the restored mode.
		CameraMgr.instance.cameraMode.onReset();
		setComplete();
	}
}
