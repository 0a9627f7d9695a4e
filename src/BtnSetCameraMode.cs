using UnityEngine;

public class BtnSetCameraMode : SimpleEventHandler {
	
	/// <summary>
	/// Mode applied on press, chosen per button in the inspector.
	/// </summary>
	public CameraMgr.Mode camMode;
	
	
	// Use this for initialization
	void Awake() {
	
	}
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		CameraMgr.instance.cameraModeId = camMode;
	}
}
