/*
 * A sailing follow camera: each update pins the control transform one unit above the current
 * actor's model and computes a target position behind the head, along the control's forward. A
 * sphere cast pulls that target in before obstacles, and the camera eases toward it. onReset snaps
 * to the target instead of easing.
 */
using UnityEngine;

public class CameraModeSail : CameraMode
{
	protected Vector3 targetCamPos;
	protected Vector3 vDiff;
	protected RaycastHit hit;
	protected Vector3 basePos;
	protected Vector3 camOffsetBase = new Vector3(0f, 0f, 0f);

	public CameraModeSail(Camera cam, Transform tCamControl)
		: base(cam)
	{
		this.tCamControl = tCamControl;
	}

	public override void onEnter()
	{
		// Parenting with identity local rotation makes the camera face along tCamControl's
		// forward.
		tCam.parent = tCamControl;
		tCam.localRotation = Quaternion.identity;
		updateTargetCamPos();
		tCamControl.position = PlayerInterface.instance.currentActor.gameModel.transform.position + Vector3.up;
	}

	public override void update()
	{
		tCamControl.position = PlayerInterface.instance.currentActor.gameModel.transform.position + Vector3.up;
		updateTargetCamPos();
		slerpToTargetCamPos();
	}

	protected virtual void updateTargetCamPos()
	{
		basePos = PlayerInterface.instance.currentActor.gameModel.getMountPoint(GameModel.MountPointID.Head).position + camOffsetBase;
		if (PlayerInterface.instance.currentActor.moveDir.magnitude > 0f)
		{
			// While the actor moves, the base bobs by up to 0.1 units on a sine wave; at 5 rad/s
			// one cycle lasts about 1.26 seconds.
			basePos += 0.1f * Vector3.up * Mathf.Sin(5f * Time.time);
		}
		targetCamPos = basePos + tCamControl.forward * (0f - PlayerInterface.instance.cameraDistance);
		// The 0.75-radius cast runs backward, and a hit shortens the distance. For example, with
		// cameraDistance 8 and a wall at 3, the camera target sits 3 units behind basePos.
		if (Physics.SphereCast(basePos, 0.75f, -tCamControl.forward, out hit, PlayerInterface.instance.cameraDistance, MyGameMgr.layerMaskWorldWithDefaultAndPlayerModel))
		{
			targetCamPos = basePos + tCamControl.forward * (0f - hit.distance);
		}
	}

	public void lookAtPlayer()
	{
		tCam.rotation = Quaternion.LookRotation(tCamControl.position - tCam.position);
	}

	public void slerpLookAtPlayer()
	{
		tCam.rotation = Quaternion.Slerp(tCam.rotation, Quaternion.LookRotation(tCamControl.position - tCam.position), PlayerInterface.instance.rotationalDamping * SimpleGUI.instance.timeDeltaReal);
	}

	public void slerpLookToCamControl()
	{
		tCam.rotation = Quaternion.Slerp(tCam.rotation, tCamControl.rotation, Time.deltaTime * PlayerInterface.instance.rotationalDamping);
	}

	public void slerpToTargetCamPos()
	{
		// Lerp clamps the fraction at 1, so a long frame or high damping snaps the camera straight
		// to the target.
		tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * PlayerInterface.instance.positionDamping);
	}

	public void slerpToTargetCamPosRealTime()
	{
		tCam.position = Vector3.Slerp(tCam.position, targetCamPos, SimpleGUI.instance.timeDeltaReal * PlayerInterface.instance.positionDamping);
	}

	public override void onReset()
	{
		updateTargetCamPos();
		// Places the camera directly, skipping the eased approach used by update.
		tCam.position = targetCamPos;
		tCam.localRotation = Quaternion.identity;
	}
}
