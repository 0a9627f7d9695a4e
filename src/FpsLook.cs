/*
 * A touch look control that accepts drags in a band of screen heights. Drags accumulate yaw and
 * clamped pitch into a target rotation, and Update eases the target's transform toward it each
 * frame. init must run with target set, since it caches the transform and its starting yaw. The
 * element registers on guiLayer -1.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/FpsLook")]
public class FpsLook : SimpleGUIElement {

	public float turnSpeed = 20.0f;

    public GameObject target;

	//relative gui positions for min and max Y
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;

    public bool invertY;

	protected float screenYMin;
	protected float screenYMax;

    protected Transform t;

    protected float angleUp;
    protected float angleY;

    protected float lastTurnSpeed;

    protected Vector2 targetAngles;
    protected Vector2 currentAngleUp;
    protected Quaternion qTarget;

    protected float tmp;

    //init vars
    public override void init() {
		// Layer is set before addElement so SimpleGUI registers it at -1.
		guiLayer = -1;

    	screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;

		SimpleGUI.instance.addElement(this, true);

        t = target.transform;
        qTarget = t.rotation;

        // Yaw starts from the target's current heading, while pitch (angleUp) starts at 0.
        angleY = t.eulerAngles.y;
	}

    #region "Input Processing"

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {

        //adjust target Euler angles by inputs
        if (Mathf.Abs(posDelta.x) > 0) {
            // A 5 px horizontal delta at turnSpeed 20 and 0.016 s per frame adds 1.6 degrees of
            // yaw.
            tmp = posDelta.x * turnSpeed * Time.deltaTime;
            lastTurnSpeed = tmp;
            angleY += tmp;
        }

        if (Mathf.Abs(posDelta.y) > 0) {
            // invertY only flips the sign, making an upward drag raise angleUp instead of lowering
            // it.
            if (invertY) {
                angleUp -= -posDelta.y * Time.deltaTime * turnSpeed;
            }
            else {
                angleUp -= posDelta.y * Time.deltaTime * turnSpeed;
            }
        }

        //clamp camera tilt
        if (angleUp > 50) {
            angleUp = 50;
        }
        if (angleUp < -30) {
            angleUp = -30;
        }

        //calc target rotation
        qTarget = Quaternion.Euler(angleUp, angleY, 0.0f);

        return true;
    }

    void Update() {
        // At 0.016 s the factor is 0.32 of the remaining rotation per frame. Quaternion.Lerp
        // clamps t to 1, so above 0.05 s the rotation snaps to the target.
        t.rotation = Quaternion.Lerp(t.rotation, qTarget, 20 * Time.smoothDeltaTime);
    }

    #endregion

    #region "Virtual Functions"

    /// <summary>
    /// Only Y between screenYMin and screenYMax, inclusive, can start a look drag.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId) {

        //touch must be within min and max Y to start drag
        if (pos.y < screenYMin) {
            return false;
        }
        if (pos.y > screenYMax) {
            return false;
        }
        
        return true;
    }

    #endregion
   

}
