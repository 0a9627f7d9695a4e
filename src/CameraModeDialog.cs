/*
 * Frames the speaking NPC from in front and slightly to its right, at head height.
 * updateTargetCamPos recomputes the look point and camera target on every call. onReset snaps to
 * them, while update eases toward them and adds the current shake offset. Without an NPC the
 * camera is left unchanged.
 */
using UnityEngine;

/// <summary>
/// Faces the NPC the player talks to (the dialog's NPC, else the player's target) from in front,
/// slightly to the side, at head height.
/// </summary>
public class CameraModeDialog : CameraMode
{
	public static float HEAD_HEIGHT_DEFAULT = 1.6f;
	
	public float distance = 1.8f;
	public float sideOffset = 0.4f;
	
	protected Vector3 targetCamPos;
	protected Vector3 lookPos;
	
	public CameraModeDialog (Camera cam, Transform tCamControl) : base(cam)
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
		tCam.rotation = Quaternion.Slerp(tCam.rotation, Quaternion.LookRotation(lookPos - tCam.position), Time.deltaTime * PlayerInterface.instance.rotationalDamping);
	}
	
	/// <summary>
	/// The cut scene dialog's NPC wins over the player's target; returning null stops the camera
	/// updates.
	/// </summary>
	protected GameActor getDialogActor()
	{
		if (CutSceneDialog.instance != null && CutSceneDialog.instance.currentNpc != null) {
			return CutSceneDialog.instance.currentNpc;
		}
		if (PlayerInterface.instance != null && PlayerInterface.instance.currentActor != null) {
			return PlayerInterface.instance.currentActor.actorTarget;
		}
		return null;
	}
	
	public static Vector3 getHeadPos(GameActor actor)
	{
		if (actor.gameModel != null) {
			Transform tHead = actor.gameModel.getMountPoint(GameModel.MountPointID.Head);
			// A head mount point that is the model's own transform counts as missing, so the
			// fallback of 1.6 above the actor's origin is used.
			if (tHead != null && tHead != actor.gameModel.transform) {
				return tHead.position;
			}
		}
		return actor.myTransform.position + Vector3.up * HEAD_HEIGHT_DEFAULT;
	}
	
	protected virtual bool updateTargetCamPos()
	{
		if (PlayerInterface.instance == null) {
			return false;
		}
		GameActor npc = getDialogActor();
		if (npc == null) {
			return false;
		}
		lookPos = getHeadPos(npc);
		// With the defaults, the camera sits 1.8 along the NPC's forward and 0.4 to its right from
		// the head.
		targetCamPos = lookPos + npc.myTransform.forward * distance + npc.myTransform.right * sideOffset;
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
