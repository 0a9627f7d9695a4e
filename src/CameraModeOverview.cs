/*
 * Keeps the unparented camera height units above the current actor and distanceBack units behind
 * it along tCamControl's look direction, flattened to the ground, always aimed at the actor.
 * onEnter and onReset snap to that spot; update eases toward it by positionDamping and adds the
 * shake offset.
 */
using UnityEngine;

/// <summary>
/// High view looking down at the player from behind the look direction.
/// </summary>
public class CameraModeOverview : CameraMode
{
	public float height = 20f;
	public float distanceBack = 10f;
	
	protected Vector3 targetCamPos;
	
	public CameraModeOverview (Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}
	
	public override void onEnter()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
		tCam.parent = null;
		onReset();
	}
	
	public override void update()
	{
		if (!updateTargetCamPos()) {
			return;
		}
		tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * PlayerInterface.instance.positionDamping) + CameraShakeHandler.instance.getShakeOffset();
		tCam.LookAt(PlayerInterface.instance.currentActor.myTransform.position);
	}
	
	protected bool updateTargetCamPos()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return false;
		}
		Vector3 back = -tCamControl.forward;
		back.y = 0f;
		// Looking straight up or down flattens back to almost zero, so world back is used instead
		// of normalizing a near-zero vector.
		if (back.sqrMagnitude < 0.0001f) {
			back = Vector3.back;
		}
		targetCamPos = PlayerInterface.instance.currentActor.myTransform.position + Vector3.up * height + back.normalized * distanceBack;
		return true;
	}
	
	public override void onReset()
	{
		if (!updateTargetCamPos()) {
			return;
		}
		tCam.position = targetCamPos;
		tCam.LookAt(PlayerInterface.instance.currentActor.myTransform.position);
	}
}
