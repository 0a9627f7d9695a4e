/*
 * Toggles the virtual stick option, saves it to PlayerPrefs and labels the button with the
 * resulting mode.
 */
using UnityEngine;

public class BtnVirtualButtonsToggle : SimpleEventHandler {
	
	// *** SimpleEventHandler methods
	public override void onEvent(SimpleGUIElement elem) { 
		// Reads the saved value (default 1, on) first, so the flip acts on the stored option.
		MyGameMgr.optionVirtualButtons = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_VIRTUAL_BUTTONS, 1 ));		
		MyGameMgr.optionVirtualButtons = !MyGameMgr.optionVirtualButtons;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_VIRTUAL_BUTTONS, GameUtil.convertBoolToInt(MyGameMgr.optionVirtualButtons));
		
		updateLabel(elem);
	}
	
	/// <summary>
	/// Shows from the static field, not PlayerPrefs.
	/// </summary>
	public override void onShowElement(SimpleGUIElement elem) { 
		updateLabel(elem);
	}
	
	protected void updateLabel(SimpleGUIElement elem) { 
		if( MyGameMgr.optionVirtualButtons == true) { 
			elem.setLabelText( "Virtual Stick" );
		}
		else {
			elem.setLabelText( "Tap to Move" );
		}		
	}
}
