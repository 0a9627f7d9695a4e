/*
 * Switches between first and third person camera modes, setting the player's camera distance to
 * match.
 */
using UnityEngine;

public class BtnToggleCamera : SimpleEventHandler {

	// Use this for initialization
	void Awake() {
	
	}
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		
		// we can't toggle the camera if we're dead
		if( PlayerInterface.instance.currentActor.isDead == true ) { 
			return;	
		}
		
		// Riding also blocks the toggle; other camera modes fall through unchanged.
		if( PlayerInterface.instance.currentActor.isRiding == true ) {
			return;	
		}
		
		if( CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) { 
			// Target and current distance get the same value: 1.5 for third person, 0.1 for first.
			PlayerInterface.instance.targetCameraDistance = 1.5f;
			PlayerInterface.instance.cameraDistance = 1.5f;
			
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
		else if( CameraMgr.instance.cameraModeId == CameraMgr.Mode.Third) { 
			PlayerInterface.instance.targetCameraDistance = 0.1f;
			PlayerInterface.instance.cameraDistance = 0.1f;
			
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
			
		}
	}
}
