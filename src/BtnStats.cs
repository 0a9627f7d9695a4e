/*
 * Shows the menu tabs plus either the attribute-raising page when the current actor has points to
 * spend, or the stats page otherwise.
 */
using UnityEngine;

public class BtnStats : SimpleEventHandler {
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		if( PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend > 0) { 
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuTabs");
			SimpleGUI.instance.showElementsWithTag("GuiIncreaseAtts");
		}
		else { 
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuTabs");
			SimpleGUI.instance.showElementsWithTag("GuiStats");
		}
	}
}
