using UnityEngine;

/// <summary>
/// A ship the player can steer. Activating its helm starts sailing: the ship moves ahead on its own
/// while the player's stick turns tShip (see PlayerInterface); activating it again stops.
/// </summary>
public class Galleon : MonoBehaviour
{
	public static bool isSailing;
	public static Transform tShip;

	public float sailSpeed = 4f;
	public float acceleration = 1f;
	public string msgStart = "You take the helm.";

	protected float currentSpeed;
	protected Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	void OnDestroy()
	{
		if (tShip == myTransform) {
			isSailing = false;
			tShip = null;
		}
	}

	public void onActivate()
	{
		if (isSailing && tShip == myTransform) {
			stopSailing();
		}
		else {
			startSailing();
		}
	}

	public void startSailing()
	{
		tShip = myTransform;
		isSailing = true;
		MyGameMgr.getInstance().pushCameraMode();
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Sail;
		if (Util.isValid(msgStart)) {
			MyGameMgr.getInstance().showMessage(msgStart);
		}
	}

	public void stopSailing()
	{
		isSailing = false;
		MyGameMgr.getInstance().popCameraMode();
	}

	/// <summary>
	/// Speeds up to sailSpeed while sailing and slows to a stop after, in the ship's flat forward
	/// direction.
	/// </summary>
	void Update()
	{
		float targetSpeed = (isSailing && tShip == myTransform) ? sailSpeed : 0f;
		currentSpeed = Mathf.MoveTowards(currentSpeed, targetSpeed, acceleration * Time.deltaTime);
		if (currentSpeed > 0f) {
			Vector3 forward = myTransform.forward;
			forward.y = 0f;
			myTransform.position += forward.normalized * currentSpeed * Time.deltaTime;
		}
	}
}
