/*
 * Opens the talent screen alongside the menu tabs, going to the group list only when the current
 * actor has more than one talent group.
 */
using UnityEngine;

public class BtnManageTalents : SimpleEventHandler {

	// Use this for initialization
	void Awake () {
	
	}
	
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) {
		if( PlayerInterface.instance.currentActor.listTalentGroupIds.Count > 1) {
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTalentGroups");
		}
		else {
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTalents");
		}
	}
}
