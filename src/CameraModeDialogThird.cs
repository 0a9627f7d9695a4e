/*
 * Places the camera behind the player's head and off the right shoulder, looking at the NPC's
 * head. It refuses when the NPC is missing or is the player.
 */
using UnityEngine;

/// <summary>
/// Dialog view over the player's shoulder toward the NPC, so both speakers are in the picture.
/// </summary>
public class CameraModeDialogThird : CameraModeDialog
{
	public float distanceBehind = 1.5f;
	public float shoulderOffset = 0.5f;
	
	public CameraModeDialogThird (Camera cam, Transform tCamControl) : base(cam, tCamControl)
	{
	}
	
	protected override bool updateTargetCamPos()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return false;
		}
		GameActor player = PlayerInterface.instance.currentActor;
		GameActor npc = getDialogActor();
		if (npc == null || npc == player) {
			return false;
		}
		Vector3 playerHead = getHeadPos(player);
		lookPos = getHeadPos(npc);
		Vector3 dir = lookPos - playerHead;
		dir.y = 0f;
		// Heads stacked almost vertically leave no horizontal direction, so the player's facing
		// replaces a near-zero vector before normalizing.
		if (dir.sqrMagnitude < 0.0001f) {
			dir = player.myTransform.forward;
		}
		dir.Normalize();
		Vector3 right = Vector3.Cross(Vector3.up, dir);
		targetCamPos = playerHead - dir * distanceBehind + right * shoulderOffset + Vector3.up * 0.2f;
		return true;
	}
}
