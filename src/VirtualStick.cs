/*
 * Works as an on-screen joystick that turns a position into a unit direction vDir and a power from
 * 0 to 1, measured from the stick's center against maxSpan. A touch grabs the stick and, when
 * floating, moves the stick under the finger; moves then update it, and a release resets and hides
 * it. While not grabbed, processController fills the same fields from controller axes. init must
 * run first, since it sets the center and spans.
 */
using UnityEngine;

using System;

[AddComponentMenu("SimpleGUI/VirtualStick")]
public class VirtualStick : SimpleQuad {
	public string btnData1;
	public string btnData2;
	public int btnInt;
	
	public Vector2 vDir;
	public float power;
	
	public float minRadius = 0.1f;
	public float maxRadius = 1;
	protected Vector2 centerPos;
	protected float span;
	protected float minSpan;
	protected float maxSpan;
	protected float totalSpan;
	public bool isGrabbed;
	protected int fingerId;
	
	public bool enableGrab = true;
	public bool animateMovement = true;
	public bool floatingPos = true;
	
	public bool simulateWASDKeys;
	
	public InputHandler.ControllerInput controlAxisX;
	public InputHandler.ControllerInput controlAxisY;
	public GameObject objHandler;
	
	protected Vector2 vDiff;
	protected float vDiffMag;
	
	//For floating position
	protected bool isFloatingPinned;
	
	private bool keysDownLastFrame;
	
	protected float timeGrabbed;
	
	public VirtualStick () {
	}
	
	private void Awake() {
	}
	
	public override void init() {
		if(initialized == true) {
			return;
		}
		base.init();
		fingerId = -1;
		calcScreenRect();
		centerPos = this.r.getCenter();
		// span is 40% of the rect width: a 200 px rect with default radii gives span 80, minSpan 8
		// and maxSpan 80.
		span = 0.4f*(this.r.getSize().x);
		minSpan = minRadius*span;
		maxSpan = maxRadius*span;
		
		SimpleGUI.instance.addElement(this, true);
		reset(true);
		
		if(simulateWASDKeys == true) {
			if(Application.isEditor == true) {
				floatingPos = false; //Does not work with this turned on
			}
		}
		
		if(floatingPos == true) {
			// A floating stick starts at scale zero until a touch pins it.
			unpin(false);
		}
	}
	
	protected void setNewScreenPos(Vector2 p) {
		setPositionGuiRelative(screenToGui(p));
		// The scale is set to one so the rect is measured at full size, then the old scale comes
		// back.
		Vector3 tmpScale = myTransform.localScale;
		myTransform.localScale = Vector3.one;
		calcScreenRect();
		centerPos = this.r.getCenter();
		myTransform.localScale = tmpScale;
	}
	
	private void Update() {
		if(Application.isEditor == true && this.simulateWASDKeys == true) {
			if(CutScene.cutSceneIsRunning == true) {
				return;
			}
			bool keyPressed = false;
			Vector2 keyOffset = Vector2.zero;
			if(Input.GetKey(KeyCode.W) == true) {
				keyPressed = true;
				// Each key adds maxSpan on its axis, so W+D gives an offset of (80, 80), whose
				// length caps power at 1 with a diagonal direction.
				keyOffset.y += maxSpan;
			}
			if(Input.GetKey(KeyCode.S) == true) {
				keyPressed = true;
				keyOffset.y -= maxSpan;
			}
			if(Input.GetKey(KeyCode.D) == true) {
				keyPressed = true;
				keyOffset.x += maxSpan;
			}
			if(Input.GetKey(KeyCode.A) == true) {
				keyPressed = true;
				keyOffset.x -= maxSpan;
			}
			
			if(keyPressed == true) {
				Vector2 tPos = centerPos;
				tPos += keyOffset;
				
				calcState(tPos);
				this.keysDownLastFrame = true;
			} else {
				// Resets only on the first frame with no keys held, not on every idle frame.
				if(this.keysDownLastFrame == true) {
					reset(true);
					this.keysDownLastFrame = false;
				}
			}
		}
	}
	
	public override void processController() {
		if(this.isGrabbed == false) {
			vDir = Vector2.zero;
			// Axes are ignored while BtnRStick is held. Power is read before Normalize, so (0.3,
			// 0.4) gives power 0.5 and vDir (0.6, 0.8).
			if(InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.BtnRStick].getButton() == false) {
				if(controlAxisX != InputHandler.ControllerInput.NONE) {
					vDir.x = InputHandler.instance.mapControllerInput[controlAxisX].getAxis();
				}
				if(controlAxisY != InputHandler.ControllerInput.NONE) {
					vDir.y = InputHandler.instance.mapControllerInput[controlAxisY].getAxis();
				}
				
			}
			power = vDir.magnitude;
			vDir.Normalize();
		}
	}
	
	public override bool processActivated(Vector2 pos, int fingerId) {
		base.StopAllCoroutines();
		if(floatingPos == true) {
			pinToPos(pos, true);
		}
		if(enableGrab == true) {
			isGrabbed = true;
			this.fingerId = fingerId;
			timeGrabbed = Time.time;
		}
		calcState(pos);
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
		calcState(pos);
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId) {
		if(enableGrab == false) {
			reset(true);
			if(floatingPos == true) {
				unpin(true);
			}
		}
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId) {
		if(enableGrab == true) {
			reset(true);
			if(floatingPos == true) {
				unpin(true);
			}
			// A release within 0.5 s of grabbing is also passed to SwipeLook as a single tap.
			if((Time.time - timeGrabbed) < 0.5f) { //Send out fake tap event (unity touch event does not trigger)
				SwipeLook.instance.processSingleTap(pos, fingerId);
			}
		}
		return true;
	}
	
	private void reset(bool animateToCenter) {
		this.power = 0;
		this.isGrabbed = false;
		this.vDir = Vector2.zero;
		if(animateToCenter == true) {
			animateToPositionGuiRelative(relPos, 0, 0.3f);
		} else {
			setPositionGuiRelative(relPos);
		}
	}
	
	private void calcState(Vector2 pos) {
		vDir = pos - centerPos;
		// With maxSpan 80, a touch 40 px to the right gives power 0.5 and draws the knob 40 px
		// out; at 120 px power is capped at 1 and the knob stays at 80.
		power = vDir.magnitude/maxSpan;
		if(power > 1) power = 1;
		if(power < 0) {
			reset(true);
		} else {
			vDir = vDir.normalized;
			setPositionScreenAbsolute(centerPos + vDir*(power*maxSpan));
		}
	}
	
	//Start floating position
	protected void pinToPos(Vector2 pos, bool animate) { //For floating position
		setNewScreenPos(pos);
		if(animate == true) {
			animateScale(TransformAnimator.TransformOp.Animate, Vector3.one, Vector3.one, 0, 0.5f);
		} else {
			myTransform.localScale = Vector3.one;
		}
		this.isFloatingPinned = true;
	}
	
	protected void unpin(bool animate) {
		this.isFloatingPinned = false;
		if(animate == true) {
			animateScale(TransformAnimator.TransformOp.Animate, Vector3.zero, Vector3.zero, 0, 0.5f);
		} else {
			myTransform.localScale = Vector3.zero;
		}
	}
	//End floating position
	
	public override bool isInBounds(Vector2 pos, int fingerId) {
		// When this option is off, no touch reaches the stick.
		if(MyGameMgr.optionVirtualButtons == false) {
			return false;
		}
		// An unpinned floating stick accepts touches in the lower left, below 30% of the width and
		// 65% of the height. A grabbed stick keeps its finger anywhere; other touches must fall in
		// the ring between minSpan and maxSpan.
		if(this.floatingPos == true) {
			if(this.isFloatingPinned == false) {
				if(this.inLowerLeft(pos) == true) {
					return true;
				}
			}
		}
		if(this.isGrabbed == true) {
			if(fingerId == this.fingerId) {
				return true;
			}
		}
		vDiff = pos - centerPos;
		vDiffMag = vDiff.magnitude;
		if(vDiffMag > maxSpan) return false;
		if(vDiffMag < minSpan) return false;
		return true;
	}
	
	private bool inLowerLeft(Vector2 pos) {
		if(pos.x < Screen.width*0.3f && pos.y < Screen.height*0.65f) {
			return true;
		}
		return false;
	}
	
	//Use this to reset from outside this class
	public void forceReset() {
		// Resets without animation and hides a floating stick at once.
		this.reset(false);
		if(this.floatingPos == true) {
			this.unpin(false);
		}
	}
}

public class VirtualStickHandler : MonoBehaviour {
	
	public VirtualStickHandler () {
	}
	
	public virtual void onStick(VirtualStick stick) {
	}
}
