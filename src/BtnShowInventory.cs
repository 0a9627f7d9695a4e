/*
 * Shows only elements carrying the configured tags and optionally pauses or resumes the game.
 */
using UnityEngine;

[AddComponentMenu("BtnShowInventory")]
public class BtnShowInventory : BtnManageTaggedElements {
	
	// Use this for initialization
	void Awake () {
		// Copies the inspector tag array into the inherited tags list that onEvent shows.
		for( int i = 0; i < tagsToShow.Length; i++) {	
			tags.Add(tagsToShow[i]);
		}
	}
	
	// ** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		// Presses before the player's GUI ready time are dropped.
		if( Time.time < PlayerInterface.instance.currentActor.asPlayer().timeGuiReady) { 
			return;
		}
		
		SimpleGUI.instance.showOnlyElementsWithTags(tags);
		// The pause state is only changed when it differs from the wanted one.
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
