/*
 * A virtual-stick button: while touched it follows the finger inside a circle around its rest
 * center and publishes a unit direction (vDir) and a 0..1 strength (power). The touch callbacks
 * run calcState and then forward each stage to an AnimatedButtonHandler. That handler is taken
 * from objHandler, or else from this GameObject. init must run first, since it caches the center
 * and radius that calcState reads. A controller button drives btnState directly and notifies
 * btnHandlers, with no circle movement.
 */
using UnityEngine;

/// <summary>
/// Base receiver with empty virtual callbacks, so subclasses override only the touch stages they
/// care about.
/// </summary>
public class AnimatedButtonHandler : MonoBehaviour {

    public virtual void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId) {
    }

    public virtual void processButtonActiveContinued(AnimatedButton btn, Vector2 pos, Vector2 posDelta, int fingerId) {
    }

    public virtual void processButtonDeactivated(AnimatedButton btn, Vector2 pos, int fingerId) {
    }

    public virtual void processButtonReleased(AnimatedButton btn, Vector2 pos, int fingerId) {
    }
}

[AddComponentMenu("SimpleGUI/AnimatedButton")]
public class AnimatedButton : SimplePushButton {

    public float minRadius = 0.1f;
    /// <summary>
    /// maxRadius scales the half-width span into maxSpan, the finger distance at which power
    /// reaches 1.
    /// </summary>
    public float maxRadius = 1.0f;

    public Vector2 vDir;
	public float power;
	public bool enableGrab = true;
    public bool animateMovement = true;

	protected AnimatedButtonHandler btnHandler;
    protected Vector2 centerPos;
    protected float span;

    protected float minSpan;
	protected float maxSpan;
    protected float totalSpan;

	/// <summary>
	/// While grabbed, isInBounds accepts the stored finger anywhere on screen, so the stick keeps
	/// tracking after the finger leaves the rect.
	/// </summary>
	protected bool isGrabbed;
    protected int fingerId;

    protected Vector2 vDiff;
    protected float vDiffMag;

	//init vars
    void Awake() {

    }

    public override void init() {

        if (initialized) {
            return;
        }

        base.init();

        // -1 means no finger has grabbed the button yet.
        fingerId = -1;

        calcScreenRect();
        centerPos = r.getCenter();

        // Span is half the rect width: a 200 px wide button with maxRadius 1 gives maxSpan 100 px.
        span = r.getSize().x * 0.5f;
        minSpan = minRadius * span;
        maxSpan = maxRadius * span;

        if (objHandler != null) {
            btnHandler = (AnimatedButtonHandler)objHandler.GetComponent(typeof(AnimatedButtonHandler));
        }
        else {
            btnHandler = (AnimatedButtonHandler)gameObject.GetComponent(typeof(AnimatedButtonHandler));
        }

        if (btnHandler == null) {
            print("Warning: Button handler is null for AnimatedButtonHandler: " + gameObject.name);
        }

        // Snaps the button to its rest position without animating.
        reset(false);
    }

    public void setNewGuiPos(Vector2 p) {
        relPos = p;

        // Reset happens before the rect is recalculated, so centerPos is taken from the button at
        // its new rest position.
        reset(false);

        calcScreenRect();
        centerPos = r.getCenter();
    }

    #region "Input Processing"

    public override bool processActivated(Vector2 pos, int fingerId) {

        // Stops any coroutines on this component before the new touch starts positioning the
        // button.
        StopAllCoroutines();

        base.processActivated(pos, fingerId);

        // Grab mode records the finger; without grab the button resets as soon as that finger
        // leaves the rect.
        if (enableGrab) {
            isGrabbed = true;
            this.fingerId = fingerId;
        }

        calcState(pos);

		btnHandler.processButtonActivated(this, pos, fingerId);

        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {

        base.processActiveContinued(pos, posDelta, fingerId);

        calcState(pos);

		btnHandler.processButtonActiveContinued(this, pos, posDelta, fingerId);

        return true;
    }

    /// <summary>
    /// Only non-grab buttons reset here; grab buttons ignore leaving the rect and wait for
    /// processReleased.
    /// </summary>
    public override bool processDeactivated(Vector2 pos, int fingerId) {

		//var controlled power buttons get reset on processReleased
        if (!enableGrab) {
            reset(true);
            base.processDeactivated(pos, fingerId);

            btnHandler.processButtonDeactivated(this, pos, fingerId);
        }
        
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {

        // Grab buttons return to center only when the finger lifts.
        if (enableGrab) {
            reset(true);
            base.processReleased(pos, fingerId);

            btnHandler.processButtonReleased(this, pos, fingerId);
        }
        
        return true;
    }

    #endregion
    #region "Internal Functions"

    /// <summary>
    /// Clears power, grab and direction; true glides back to relPos, false jumps there.
    /// </summary>
    void reset(bool animateToCenter) {
        power = 0;
        isGrabbed = false;
        vDir = Vector2.zero;

        if (animateToCenter) {

            animateToPositionGuiRelative(relPos, 0.0f, 0.3f);

        }
        else {

            setPositionGuiRelative(relPos);

        }
    }

    /// <summary>
    /// With centerPos (100,100) and maxSpan 50, a touch at (130,140) gives vDir (30,40), magnitude
    /// 50 and power 1. A touch at (300,100) gives power 4, clamped to 1, and the button sits at
    /// (150,100).
    /// </summary>
    void calcState(Vector2 pos) {

        //calc frame state
        vDir = (pos - centerPos);
        power = vDir.magnitude / maxSpan;
        
        if (power > 1.0f) {
            power = 1.0f;
        }

        if (power < 0.0f) {
            //move to center position
            reset(true);
        }
        else {
            vDir = vDir.normalized;
            setPositionScreenAbsolute(centerPos + (vDir * (power * maxSpan)));
        }
    }

    #endregion

    #region "Virtual Functions"

    public override bool isInBounds(Vector2 pos, int fingerId) {

		// A grabbed finger is always in bounds; any other finger must be inside the rect.
		if (isGrabbed && fingerId == this.fingerId) {
			return true;
		}

        if (r.Contains(pos)) {
            return true;
        }

        return false;
    }

  
    public void forceReset() {
        reset(false);
    }
    #endregion
    #region "Controller Processing"

    /// <summary>
    /// Kept between frames, so a release is detected as the frame after the axis drops from
    /// positive.
    /// </summary>
    protected SimpleButton.ButtonState tmpState;
    /// <summary>
    /// Sets ACTIVATED while the discrete axis is positive and RELEASED on the first frame it is
    /// not. It stays RELEASED after that, and handlers run only when btnState changes.
    /// </summary>
    public override void processController() {

        if (controlBtnPress != InputHandler.ControllerInput.Invalid) {

            if (InputHandler.instance.mapControllerInput[controlBtnPress].getAxisDiscrete() > 0) {
                tmpState = ButtonState.BTN_ACTIVATED;
            }
            else if (tmpState == ButtonState.BTN_ACTIVATED) {
                tmpState = ButtonState.BTN_RELEASED;
            }

            if (btnState != tmpState) {
                btnState = tmpState;

                if (btnHandlers != null) {
                    foreach (SimpleEventHandler h in btnHandlers) {
                        h.onEvent(this);
                    }
                }
            }
        }
    }


    #endregion

}
