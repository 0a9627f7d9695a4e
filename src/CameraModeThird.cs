using UnityEngine;

/// <summary>
/// Third person camera kept as a child of tCamControl. tCamControl follows the player at
/// PlayerInterface.cameraOffset and is turned by the look input; the camera sits cameraDistance
/// behind it and is pulled in front of any scenery between it and the player.
/// </summary>
public class CameraModeThird : CameraMode
{
	protected Vector3 targetCamPos;
	protected RaycastHit hit;
	protected Vector3 basePos;
	
	public CameraModeThird (Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}
	
	public override void onEnter()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
		tCam.parent = tCamControl;
		tCam.localRotation = Quaternion.identity;
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return;
		}
		updateTargetCamPos();
		tCam.position = targetCamPos;
	}
	
	public override void update()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return;
		}
		updateTargetCamPos();
		// Eases toward the target; the shake offset is added on top and not eased.
		tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * PlayerInterface.instance.positionDamping) + CameraShakeHandler.instance.getShakeOffset();
		tCam.localRotation = Quaternion.identity;
	}
	
	protected virtual void updateTargetCamPos()
	{
		GameActor actor = PlayerInterface.instance.currentActor;
		tCamControl.position = actor.myTransform.position + PlayerInterface.instance.cameraOffset;
		basePos = tCamControl.position;
		targetCamPos = basePos + tCamControl.forward * (-PlayerInterface.instance.cameraDistance);
		// A sphere of radius 0.3 cast back from the pivot stops the camera at the first scenery hit.
		if (Physics.SphereCast(basePos, 0.3f, -tCamControl.forward, out hit, PlayerInterface.instance.cameraDistance, MyGameMgr.layerMaskWorld)) {
			targetCamPos = basePos + tCamControl.forward * (-hit.distance);
		}
	}
	
	public override void onReset()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return;
		}
		updateTargetCamPos();
		tCam.position = targetCamPos;
		tCam.localRotation = Quaternion.identity;
	}
}
