/*
 * Provides a camera mode for riding. The camera is parented under a control transform kept one
 * unit above the player's model. On each update, the camera eases toward a point behind the
 * model's head at the player's camera distance. A sphere cast backwards from the head shortens
 * that distance when world or player-model geometry is in the way, and a small vertical bob is
 * added while the actor moves. Extra helpers aim or ease the camera for scripted views.
 */
using UnityEngine;

public class CameraModeRide : CameraMode
{
	protected Vector3 targetCamPos;
	protected Vector3 vDiff;
	protected RaycastHit hit;
	protected Vector3 basePos;
	protected Vector3 camOffsetBase = new Vector3(0, 0f, 0);
	
	public CameraModeRide (Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}
	
	public override void onEnter()
	{
		// Parenting makes the control transform's rotation carry the camera, and identity local
		// rotation aligns the two.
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
		if (PlayerInterface.instance.currentActor.moveDir.magnitude>0f) {
			// Adds a bob of up to 0.1 units at 5 radians per second of game time, applied only
			// while moveDir is non-zero.
			basePos += 0.1f * Vector3.up * Mathf.Sin(5f * Time.time);
		}
		targetCamPos = basePos + tCamControl.forward * (-PlayerInterface.instance.cameraDistance);
		if (Physics.SphereCast(basePos, 0.75f, -tCamControl.forward, out hit, PlayerInterface.instance.cameraDistance, MyGameMgr.layerMaskWorldWithDefaultAndPlayerModel)) {
			// hit.distance is where the 0.75-radius sphere first touches geometry, so the camera
			// stops short of it instead of passing through.
			targetCamPos = basePos + tCamControl.forward * (-hit.distance);
		}
	}
	
	public void rideViewAnimate()
	{
		tCamControl.position = PlayerInterface.instance.currentActor.myTransform.position + Vector3.up;
		// Places the control five units to the actor's left, looking at the actor, and sets the
		// camera distance to 5 to match.
		tCamControl.position += PlayerInterface.instance.currentActor.myTransform.right * -5f;
		tCamControl.LookAt(PlayerInterface.instance.currentActor.myTransform.position + Vector3.up);
		PlayerInterface.instance.targetCameraDistance = 5f;
		updateTargetCamPos();
		SwipeLook.instance.rotateView(PlayerInterface.instance.currentActor.myTransform.forward);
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
		tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * PlayerInterface.instance.positionDamping);
	}
	
	public void slerpToTargetCamPosRealTime()
	{
		tCam.position = Vector3.Slerp(tCam.position, targetCamPos, SimpleGUI.instance.timeDeltaReal * PlayerInterface.instance.positionDamping);
	}
	
	public override void onReset()
	{
		updateTargetCamPos();
		// Snaps the camera to the target at once instead of easing toward it as update does.
		tCam.position = targetCamPos;
		tCam.localRotation = Quaternion.identity;
	}
}
