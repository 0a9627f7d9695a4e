/*
 * Forwards button touch events to the scene's SwipeLook while looking is enabled, which starts
 * false until setEnableLook(true).
 */
using UnityEngine;

public class BtnSwipeLook : AnimatedButtonHandler {
	protected SwipeLook swipeLook;
	protected bool enableLook;
	
	// Use this for initialization
	void Start () {
		// Needs a GameObject named SwipeLook with a SwipeLook component.
		swipeLook = GameObject.Find("SwipeLook").GetComponent<SwipeLook>();
	}
	
	public void setEnableLook(bool b) { 
		enableLook = b;
		if( enableLook == false) { 
		}
	}
	
	public override void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId) { 
		if( enableLook == true ) { 
			swipeLook.processActivated( pos, fingerId);
		}
	}
	public override void processButtonActiveContinued(AnimatedButton btn, Vector2 pos, Vector2 posDelta, int fingerId) { 
		if( enableLook == true ) {  
			if( btn.power >= 0.0f ) { // so that we don't snap look when dragging
				// Drag deltas are halved before reaching SwipeLook.
				swipeLook.processActiveContinued( pos, posDelta * 0.5f, fingerId);				
			}
		}
	}
	public override void processButtonDeactivated(AnimatedButton btn, Vector2 pos, int fingerId) {
		if( enableLook == true ) { 
			swipeLook.processDeactivated(pos, fingerId);
		}
	}
	public override void processButtonReleased(AnimatedButton btn, Vector2 pos, int fingerId) {
		if( enableLook == true ) {  
			swipeLook.processReleased(pos, fingerId);
		}
	}
}
