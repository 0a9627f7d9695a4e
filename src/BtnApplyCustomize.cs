using UnityEngine;

public class BtnApplyCustomize : SimpleEventHandler {

	// Use this for initialization
	public BtnApplyCustomize () {
	}
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) {
		// Static flag that something waiting on the customize screen reads.
		EvtWaitForGuiCustomize.isCustomizeDone = true;
	}
}
