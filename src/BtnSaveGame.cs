/*
 * Overrides the event handler with an empty body, so firing this button changes nothing.
 */
using UnityEngine;

public class BtnSaveGame : SimpleEventHandler {
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 	
	}
}
