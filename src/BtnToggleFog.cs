/*
 * Flips Unity's global fog setting each time this button fires.
 */
using UnityEngine;

public class BtnToggleFog : SimpleEventHandler {
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		RenderSettings.fog = !RenderSettings.fog;
	}
}
