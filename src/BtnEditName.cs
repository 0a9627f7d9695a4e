/*
 * Shows the main actor's name on this element and edits it through a BtnKeyboardInput on the same
 * object, whose callback, set in Start, writes the typed text back.
 */
using UnityEngine;

public class BtnEditName : SimpleEventHandler {
	
	// *** SimpleEventHandler methods
	public BtnEditName () {
		
	}
	
	void Start() { 
		// Needs a BtnKeyboardInput component on the same GameObject, or this line throws.
		BtnKeyboardInput btn = gameObject.GetComponent<BtnKeyboardInput>();
		btn.handler = onKeyboardInput;
		btn.textInput = "PlayerName";
	}
	
	public override void onShowElement( SimpleGUIElement elem ) { 
		gameObject.GetComponent<SimpleGUIElement>().setLabelText( PlayerDataMgr.instance.mainActor.name );
	}
	
	public void onKeyboardInput(string txt) { 
		string strName = txt;
		// Invalid input falls back to "Player", so the label and the actor name always get the
		// same non-empty value.
		if( Util.isValid(strName) == false) { 
			strName = "Player";
		}
		
		gameObject.GetComponent<SimpleGUIElement>().setLabelText( strName );
		PlayerDataMgr.instance.mainActor.name = strName;
				
	}
}
