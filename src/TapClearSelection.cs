/*
 * Makes a horizontal screen band, set by relative heights, into a tap target. A tap calls
 * setSelection(-1) on a linked container and then calls onEvent on every collected handler. Taps
 * are refused while GuiConfirmDialog reports an open dialog. init gathers handlers from objHandler
 * and its own GameObject, fixes the pixel bounds and registers once with SimpleGUI.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/TapClearSelection")]
public class TapClearSelection : SimpleGUIElement {
	public float minRelY;
	public float maxRelY = 1;
	protected float screenYMin;
	protected float screenYMax;
	public SimpleGUIContainer containerClearSelection;
	public GameObject objHandler;
	
	private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	
	public TapClearSelection () {
	}
	
	public override void init() {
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
		
		screenYMin = minRelY*Screen.height;
		screenYMax = maxRelY*Screen.height;
		SimpleGUI.instance.addElement(this, true);
	}
	
	public override bool processActivated(Vector2 pos, int fingerId) {
		// Returning false while a dialog is open leaves the selection untouched and calls no
		// handler.
		if(GuiConfirmDialog.instance.isDialogEnabled() == true) {
			return false;
		}
		
		if(this.containerClearSelection != null) {
			this.containerClearSelection.setSelection(-1);
		}
		if(this.btnHandlers != null) {
			foreach(SimpleEventHandler btnHandler in this.btnHandlers) {
				print("handler: " + btnHandler.gameObject.name);
				btnHandler.onEvent(this);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Only the y position is tested; the bounds come from init, so later screen size changes are
	/// not picked up.
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId) {
		if(pos.y < screenYMin) return false;
		if(pos.y > screenYMax) return false;
		return true;
	}
}
