/*
 * Cut-scene event that poses the main actor, captures a portrait into PlayerDataMgr a few updates
 * later, and grants six recipes when the actor's class is Rogue.
 */
using UnityEngine;

public class EvtCapturePortrait : CutSceneEvent 
{
	protected int	updateCount;

	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		PlayerDataMgr.instance.mainActor.gameModel.animator.CrossFade("Pose", 0f, 0, 0f);
		updateCount = 0;
	}
	
	//-------------------------------------------------------
	public override void onUpdate(CutScene cs)
	{
		// The capture happens on the third onUpdate call (counts 0, 1, then 2), not on the frame
		// the zero-length crossfade to Pose starts.
		if (updateCount == 2)
		{
			// Shadow receiving on the actor's mesh is turned off only for the capture and restored
			// right after it.
			PlayerDataMgr.instance.mainActor.gameModel.getSkinnedMeshRenderer().receiveShadows = false;
			GameObject objCaptureTarget = GameUtil.FindFromBase(PlayerDataMgr.instance.mainActor.gameModel.gameObject, "CaptureCamTarget");
			PlayerDataMgr.instance.portraitImageData = CaptureRenderTex.instance.capture(objCaptureTarget.transform, true, true);
			PlayerDataMgr.instance.mainActor.gameModel.getSkinnedMeshRenderer().receiveShadows = true;
			
			if (PlayerDataMgr.instance.mainActor.classId == "Rogue")
			{
				PlayerDataMgr.instance.recipeMgr.addRecipe("I266", false);
				PlayerDataMgr.instance.recipeMgr.addRecipe("I267", false);
				PlayerDataMgr.instance.recipeMgr.addRecipe("I268", false);
				PlayerDataMgr.instance.recipeMgr.addRecipe("I271", false);
				PlayerDataMgr.instance.recipeMgr.addRecipe("I272", false);
				PlayerDataMgr.instance.recipeMgr.addRecipe("I273", false);
			}
			
			setComplete();
		}
		
		// The count keeps rising after completion, so the capture branch cannot run a second time.
		updateCount++;
	}
}
