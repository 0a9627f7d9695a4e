/*
 * Makes a horizontal screen band, set by relative heights, into a trigger that calls onEvent on
 * every collected SimpleEventHandler. The handlers run when the band is tapped, when its mapped
 * controller button reports a press, or when its special touch button is passed in. init gathers
 * the handlers from objHandler and then from its own GameObject, and registers the element with
 * SimpleGUI.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

[AddComponentMenu("SimpleGUI/TapCapture")]
public class TapCapture : SimpleGUIElement {
	public float minRelY;
	public float maxRelY = 1;
	protected float screenYMin;
	protected float screenYMax;
	public GameObject objHandler;
	public InputHandler.ControllerInput controlBtnPress = InputHandler.ControllerInput.NONE;
	public InputHandler.TouchButtonSpecial touchButtonSpecial;
	
	private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	
	public TapCapture () {
	}
	
	public override void init() {
		// This guard keeps a second init from adding every handler again and registering the
		// element twice.
		if(initialized == true) {
			return;
		}
		initialized = true;
		if(this.objHandler != null) {
			SimpleEventHandler[] btnHandlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach(SimpleEventHandler btnHandler in btnHandlers) {
				this.btnHandlers.Add(btnHandler);
			}
		}
		
		//ThereÕs got to be a better  way find components on the related object
		SimpleEventHandler[] myBtnHandlers = gameObject.GetComponents<SimpleEventHandler>();
		foreach(SimpleEventHandler myBtnHandler in myBtnHandlers) {
			this.btnHandlers.Add(myBtnHandler);
		}
		
		if(this.btnHandlers == null) {
			print("Warning: Button handler is null for TapCapture: " + gameObject.name);
		}
		// The bounds are fixed in pixels at init: minRelY 0.2 and maxRelY 1 on a 1080 px tall
		// screen give 216 to 1080. Only y is tested, so any x inside the band counts.
		screenYMin = minRelY*Screen.height;
		screenYMax = maxRelY*Screen.height;
		SimpleGUI.instance.addElement(this, true);
	}
	
	public override bool processActivated(Vector2 pos, int fingerId) {
		if(this.btnHandlers != null) {
			foreach(SimpleEventHandler btnHandler in this.btnHandlers) {
				btnHandler.onEvent(this);
			}
		}
		return true;
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId) {
		if(pos.y < screenYMin) return false;
		if(pos.y > screenYMax) return false;
		return true;
	}
	
	public override void processController() {
		if(controlBtnPress != InputHandler.ControllerInput.NONE) {
			if(InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume() == true) {
				foreach(SimpleEventHandler btnHandler in this.btnHandlers) {
					btnHandler.onEvent(this);
				}
			}
		}
	}
	
	public override bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn) {
		// Returns true only for a matching special button, after every handler has been called in
		// the order they were collected.
		if(this.touchButtonSpecial == btn) {
			foreach(SimpleEventHandler btnHandler in this.btnHandlers) {
				btnHandler.onEvent(this);
			}
			return true;
		}
		return false;
	}
}
