/*
 * On each event, hides the target container if its isEnabled is true and shows it otherwise,
 * passing false both times; without a target it does nothing.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class ToggleButton : SimpleEventHandler {
	public SimpleGUIContainer targetGUIContainer;
	
	public ToggleButton () {
	}
	
	void Start() {
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if(this.targetGUIContainer == null) {
			return;
		}
		
		if(this.targetGUIContainer.isEnabled == true) {
			this.targetGUIContainer.hide(false);
		} else {
			this.targetGUIContainer.show(false);
		}
	}
}
