/*
 * Places the camera in front of the current player actor, looking back at it, for character
 * creation. onEnter detaches the camera and snaps it into place with onReset. update then eases
 * toward the same target each frame. Both skip their work while no player actor exists.
 */
using UnityEngine;

/// <summary>
/// Character creation view: the camera stands in front of the player and looks at the body, or at
/// the face when distance is faceDistance or less.
/// </summary>
public class CameraModeCustomize : CameraMode
{
	public float distance = 2.5f;
	public float faceDistance = 1.0f;
	public float bodyHeight = 1.0f;
	public float faceHeight = 1.6f;
	
	protected Vector3 targetCamPos;
	protected Vector3 lookPos;
	
	public CameraModeCustomize (Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}
	
	public override void onEnter()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_FIRST;
		tCam.parent = null;
		onReset();
	}
	
	public override void onLeave()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
	}
	
	public override void update()
	{
		if (!updateTargetCamPos()) {
			return;
		}
		tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * PlayerInterface.instance.positionDamping);
		tCam.rotation = Quaternion.LookRotation(lookPos - tCam.position);
	}
	
	protected bool updateTargetCamPos()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return false;
		}
		Transform t = PlayerInterface.instance.currentActor.myTransform;
		// With the defaults, distance 2.5 exceeds faceDistance 1.0, so the camera aims at
		// bodyHeight 1.0. A distance of 1.0 or less switches the aim to faceHeight 1.6.
		float height = distance <= faceDistance ? faceHeight : bodyHeight;
		lookPos = t.position + Vector3.up * height;
		targetCamPos = lookPos + t.forward * distance;
		return true;
	}
	
	public override void onReset()
	{
		if (!updateTargetCamPos()) {
			return;
		}
		tCam.position = targetCamPos;
		tCam.rotation = Quaternion.LookRotation(lookPos - tCam.position);
	}
}
