using UnityEngine;

/// <summary>
/// First person camera at the player's head, looking along tCamControl. The player turns with the
/// camera's yaw, so movement input stays relative to the view.
/// </summary>
public class CameraModeFirst : CameraMode
{
	public static float HEAD_HEIGHT_DEFAULT = 1.6f;
	
	protected Vector3 headPos;
	
	public CameraModeFirst (Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}
	
	public override void onEnter()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_FIRST;
		tCam.parent = tCamControl;
		tCam.localPosition = Vector3.zero;
		tCam.localRotation = Quaternion.identity;
		update();
	}
	
	public override void onLeave()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
	}
	
	public override void update()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return;
		}
		GameActor actor = PlayerInterface.instance.currentActor;
		headPos = getHeadPos(actor);
		tCamControl.position = headPos;
		tCam.localPosition = CameraShakeHandler.instance.getShakeOffset();
		tCam.localRotation = Quaternion.identity;
		
		// The body follows the view's yaw unless dead, riding or climbing.
		if (!actor.isDead && !actor.isRiding && !actor.isClimbing) {
			actor.myTransform.rotation = Quaternion.Euler(0f, tCamControl.eulerAngles.y, 0f);
		}
	}
	
	protected Vector3 getHeadPos(GameActor actor)
	{
		if (actor.gameModel != null) {
			Transform tHead = actor.gameModel.getMountPoint(GameModel.MountPointID.Head);
			if (tHead != null && tHead != actor.gameModel.transform) {
				return tHead.position;
			}
		}
		return actor.myTransform.position + Vector3.up * HEAD_HEIGHT_DEFAULT;
	}
	
	public override void onReset()
	{
		update();
	}
}
