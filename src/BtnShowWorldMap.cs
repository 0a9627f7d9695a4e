/*
 * Shows only the configured tagged elements, like the inventory button but without a ready-time
 * check, then pauses or unpauses when setPauseState is set.
 */
using UnityEngine;

public class BtnShowWorldMap : BtnManageTaggedElements {
	
	public GuiMapLocalOverlay map;
	
	// Use this for initialization
	void Awake () {
		// Fills the inherited tags list from tagsToShow once, on Awake.
		for( int i = 0; i < tagsToShow.Length; i++) {	
			tags.Add(tagsToShow[i]);
		}
	}
	
	// ** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		SimpleGUI.instance.showOnlyElementsWithTags(tags);
		
		if( setPauseState == true ) { 
			if( pauseState == true ) { 
				if( GameMgr.instance.isGamePaused() == false) { 
					GameMgr.instance.pauseGame();
				}
			}
			else { 
				if( GameMgr.instance.isGamePaused() == true) { 
					GameMgr.instance.unpauseGame();	
				}	
			}
		}
	}
}
