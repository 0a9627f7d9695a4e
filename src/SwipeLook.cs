using UnityEngine;

/// <summary>
/// Looks around by swiping in the middle band of the screen, and activates what a tap hits: the
/// touched object gets MSG_ACTIVATE. Swipes turn the camera control object of PlayerInterface
/// (yaw) and tilt it (pitch), scaled by sensitivity; the object in the view centre is the look
/// target.
/// </summary>
[AddComponentMenu("SimpleGUI/SwipeLook")]
public class SwipeLook : SimpleGUIElement
{
	public static SwipeLook instance;
	public static string MSG_ACTIVATE = "onActivate";

	public float sensitivity = 0.3f;
	public float turnSpeed = 100f;
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;
	public float maxPitch = 60f;
	public float activateRange = 3f;
	public float lookRange = 10f;

	protected float screenYMin;
	protected float screenYMax;
	protected int fingerId = -1;
	protected Vector2 inputDelta;
	protected float lastTurnSpeed;
	protected float pitch;
	protected GameObject lookTarget;
	protected Ray ray;
	protected RaycastHit hitInfo;

	void Awake()
	{
		instance = this;
	}

	public override void init()
	{
		if (initialized) return;

		base.init();

		// Below ordinary buttons, which take touches first.
		guiLayer = -10;
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		sensitivity = PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY, sensitivity);

		SimpleGUI.instance.addElement(this, true);
	}

	void Update()
	{
		if (PlayerInterface.instance == null) return;
		Transform tCamControl = PlayerInterface.instance.getCamControlTransform();
		if (tCamControl == null) return;

		if (inputDelta != Vector2.zero)
		{
			// Half of the previous turn carries over to smooth the swipe.
			float yaw = (inputDelta.x * sensitivity * turnSpeed * SimpleGUI.instance.timeDeltaReal + lastTurnSpeed) * 0.5f;
			lastTurnSpeed = yaw;

			float dy = inputDelta.y * sensitivity * turnSpeed * SimpleGUI.instance.timeDeltaReal * 0.5f;
			if (MyGameMgr.optionInvertY) dy = -dy;
			pitch = Mathf.Clamp(pitch - dy, -maxPitch, maxPitch);

			Vector3 angles = tCamControl.eulerAngles;
			tCamControl.rotation = Quaternion.Euler(pitch, angles.y + yaw, 0);
			inputDelta = Vector2.zero;
		}
		else
		{
			lastTurnSpeed = 0;
		}

		updateLookTarget(tCamControl);
	}

	/// <summary>
	/// The object straight ahead of the camera control within lookRange, if any.
	/// </summary>
	protected void updateLookTarget(Transform tCamControl)
	{
		if (Physics.Raycast(tCamControl.position, tCamControl.forward, out hitInfo, lookRange))
		{
			lookTarget = hitInfo.collider.gameObject;
		}
		else
		{
			lookTarget = null;
		}
	}

	public void clearLook()
	{
		lookTarget = null;
	}

	public bool isLookTarget(GameObject obj)
	{
		return lookTarget != null && lookTarget == obj;
	}

	public void resetInputDeltas()
	{
		inputDelta = Vector2.zero;
		lastTurnSpeed = 0;
	}

	public void resetSwipeTouches()
	{
		fingerId = -1;
	}

	/// <summary>
	/// Turns the view to look along dir, level.
	/// </summary>
	public void rotateView(Vector3 dir)
	{
		dir.y = 0;
		if (dir == Vector3.zero || PlayerInterface.instance == null) return;

		pitch = 0;
		Transform tCamControl = PlayerInterface.instance.getCamControlTransform();
		if (tCamControl != null) tCamControl.rotation = Quaternion.LookRotation(dir);
		resetInputDeltas();
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// The finger that owns the look keeps it outside the band.
		if (this.fingerId == fingerId) return true;
		if (pos.y < screenYMin) return false;
		if (pos.y > screenYMax) return false;
		return true;
	}

	/// <summary>
	/// Swipe events are not consumed, so elements below still see them.
	/// </summary>
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		this.fingerId = fingerId;
		return false;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		if (fingerId == this.fingerId) inputDelta += posDelta;
		return false;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		if (fingerId == this.fingerId) this.fingerId = -1;
		return false;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		if (fingerId == this.fingerId) this.fingerId = -1;
		return false;
	}

	/// <summary>
	/// A tap sends MSG_ACTIVATE to the object it hits within activateRange of the player; a tap
	/// that hits nothing in reach lets the player look around (PlayerInterface.onLook).
	/// </summary>
	public override bool processSingleTap(Vector2 pos, int fingerId)
	{
		Camera cam = Camera.main;
		if (cam == null) return false;

		ray = cam.ScreenPointToRay(new Vector3(pos.x, pos.y, cam.nearClipPlane));
		if (!Physics.Raycast(ray, out hitInfo, 50f))
		{
			PlayerInterface.instance.onLook();
			return false;
		}

		GameObject obj = hitInfo.collider.gameObject;
		if (PlayerInterface.instance != null && PlayerInterface.instance.currentActor != null)
		{
			float dist = Vector3.Distance(PlayerInterface.instance.currentActor.myTransform.position, hitInfo.point);
			if (dist > activateRange)
			{
				PlayerInterface.instance.onLook();
				return false;
			}
		}

		obj.SendMessage(MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
