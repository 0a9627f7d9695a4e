/*
 * Moves the current player actor's model and its child objects onto either the player-model layer
 * or the hidden layer, then completes at once.
 */
using UnityEngine;

public class EvtTogglePlayerVisible : CutSceneEvent 
{
	protected bool 			showPlayer;

	public static EvtTogglePlayerVisible create(bool showPlayer)
	{
		EvtTogglePlayerVisible evt = (EvtTogglePlayerVisible)ScriptableObject.CreateInstance(typeof(EvtTogglePlayerVisible));
		
		evt.showPlayer = showPlayer;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		if(showPlayer)
		{
			// The layer is set recursively, so every child of the model moves to it as well.
			GameUtil.setLayerRecursively(PlayerInterface.instance.currentActor.gameModel.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
		}
		else
		{
			GameUtil.setLayerRecursively(PlayerInterface.instance.currentActor.gameModel.gameObject, MyGameMgr.LAYER_HIDDEN);
		}
		
		setComplete();
    }
}
