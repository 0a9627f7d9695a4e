/*
 * Spinner control that shows one of wheelElements at its own position and scales the rest to zero,
 * with elemInt as the current index. A vertical drag of more than minDist from the touch point
 * moves one step, wrapping at either end, animates the old element out and the new one in along
 * hideOffset, and notifies every handler collected in init from objHandler and this object. A
 * touch released without scrolling fires the event once as a tap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * This GUI Object type behaves like a spin wheel where the player can scroll down a vertical list of options
 */
[AddComponentMenu("SimpleGUI/SelectWheel")]
public class SelectWheel : SimpleQuad {
	
	public SimpleGUIElement[] wheelElements;
	public GameObject objHandler;
	
	private List<SimpleGUIElement> wheelList = new List<SimpleGUIElement>();
	private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	
	//Scrolling
	private Vector2 posActivated;	
	/// <summary>
	/// Allows one scroll step per touch; set on activation, cleared by that step or by
	/// deactivation.
	/// </summary>
	private bool scrollReady;
	/// <summary>
	/// Stays true from activation to release only if no scroll happened, marking the touch as a
	/// tap.
	/// </summary>
	private bool toggle;
	private bool isVerticalWheel = true;
	private float minDist = 8;
	private Vector2 hideOffset;
	
	public override void init() {
		if (initialized) {
			return;
		}
		
		base.init();
		
		createQuad();
		
		//If there's an object specified as the event handler use that too
		if (objHandler != null) {
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler handler in handlers) {
				btnHandlers.Add(handler);
			}
		}
		
		SimpleEventHandler[] handlers2 = this.gameObject.GetComponents<SimpleEventHandler>();
		foreach (SimpleEventHandler handler2 in handlers2) {
			btnHandlers.Add(handler2);
		}
		
		if (btnHandlers == null) {
			print ("Warning: Button handler is null for Button: " + gameObject.name);
		}
		
		SimpleGUI.instance.addElement(this, true);
		
		// Array order becomes wheel order, and elemInt picks the element shown first.
		for (int i = 0; i < wheelElements.Length; i++) {
			wheelElements[i].init();
			addElement(wheelElements[i]);
		}
		
		setCurrentIndex(elemInt);
	}
	
	public void addElement(SimpleGUIElement elem) {
		wheelList.Add(elem);
	}
	
	/// <summary>
	/// Only the element at index gets full scale and relPos; every other element is scaled to zero.
	/// </summary>
	public void setCurrentIndex(int index) {
		elemInt = index;
		for (int i = 0; i < wheelList.Count; i++) {
			if (i == elemInt) {
				wheelList[i].transform.localScale = Vector3.one;
				wheelList[i].setPositionGuiRelative(relPos);
				continue;
			}
			
			wheelList[i].transform.localScale = Vector3.zero;
		}
	}
	
	public override void calcScreenRect() {
        screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
        screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));		
        r.Set(screenLL.x, screenLL.y, screenUR.x-screenLL.x, screenUR.y-screenLL.y);
	}
	
	public void scrollUp() {
		int previousIndex = elemInt;
		this.hideOffset = new Vector2(0f, -0.06f);
		elemInt++;
		// Wraps around: with three elements, scrollUp from index 2 goes to 0.
		if (elemInt >= wheelList.Count) {
			elemInt = 0;
		}
		scrollReady = false;
		toggle = false;
		
		animateElements(previousIndex, elemInt);
		
	}
	
	public void scrollDown() {
		int previousIndex = elemInt;
		this.hideOffset = new Vector2(0f, 0.06f);
		elemInt--;
		if (elemInt < 0) {
			elemInt = wheelList.Count-1;
		}
		scrollReady = false;
		toggle = false;
		
		animateElements(previousIndex, elemInt);		
	}
	
	public void animateElements(int indexHide, int indexShow) {
		// The old element moves to relPos plus hideOffset and the new one starts at relPos minus
		// it; for scrollUp that is 0.06 below and 0.06 above, so the list appears to roll upward.
		SimpleGUIElementAnimator posAnim1 = new SimpleGUIElementAnimator(0f, relPos+hideOffset, 0.3f);
		wheelList[indexHide].animateToPositionGuiRelative(posAnim1);
		wheelList[indexHide].animateScale(TransformAnimator.TransformOp.Set, Vector3.zero, Vector3.zero, 0.1f, 0.3f);
		
		wheelList[indexShow].setPositionGuiRelative(relPos-hideOffset);
		SimpleGUIElementAnimator posAnim2 = new SimpleGUIElementAnimator(0.3f, relPos, 0.3f);
		wheelList[indexShow].animateToPositionGuiRelative(posAnim2);
		wheelList[indexShow].animateScale(TransformAnimator.TransformOp.Set, Vector3.one, Vector3.one, 0.3f, 0.3f);
	}
	
	public SimpleGUIElement getCurrentElement() {
		return wheelList[elemInt];
	}
	
    public override bool processActivated(Vector2 pos, int fingerId) {	
		posActivated = pos;

		// With a single element neither a scroll nor a tap is armed.
		if (wheelList.Count > 1) {
			scrollReady = true;
			toggle = true;
		}

        return true;
    }

	protected void fireEvent() {
		if (btnHandlers != null) {		
			foreach (SimpleEventHandler handler in btnHandlers) {
				handler.onEvent(this);
			}
		}		
	}

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
		if (scrollReady == false) {
			return true;
		}
		
		// Only the y distance from the first touch counts: a drag 9 above it steps up once, and
		// further movement does nothing until the next touch.
		if (isVerticalWheel && Mathf.Abs(pos.y - posActivated.y) > minDist) {
			if (pos.y - posActivated.y > 0) {
				scrollUp();
				fireEvent();
			} else {
				scrollDown();
				fireEvent();			
			}			
		}
		
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {		
		scrollReady = false;
		return true;
	}

    public override bool processReleased(Vector2 pos, int fingerId) {	
		// A scroll already fired its own event, so release fires only for a touch that did not
		// scroll.
		if (toggle) {
			fireEvent();
			toggle = false;
		}
		
		return true;
	}
	
	public bool isToggle() {
		return toggle;
	}
}
