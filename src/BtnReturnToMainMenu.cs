/*
 * Runs both the menu button and the answers of its confirmation dialog through onEvent, keyed on
 * the element's elemData1.
 */
using UnityEngine;

public class BtnReturnToMainMenu : SimpleEventHandler {

	protected float timeLastFired;
	
	// Use this for initialization
	void Awake () {
		
	}
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) {
		if( elem.elemData1 == "MainMenuReturn") {
			MyGameMgr.getInstance().returnToMainMenu();
		}
		else if( elem.elemData1 == "Cancel") { 
			
		}
		else { 
			// Hands this handler and the two answer strings to the dialog, which match the
			// branches above.
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Return to main menu?  Any unsaved data will be lost.", null, "MainMenuReturn", "Cancel", 1f);
		}
	}
}
