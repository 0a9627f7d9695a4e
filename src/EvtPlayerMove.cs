/*
 * Either sends the player on an automatic move toward a destination or clears any automatic move.
 * In both cases it completes at once, without waiting for the player to arrive.
 */
using UnityEngine;

public class EvtPlayerMove : CutSceneEvent
{
	protected bool 			autoMoveState;
	protected Transform		tDestination;
	
	public static EvtPlayerMove create(bool autoMoveState, Transform tDestination)
	{
		EvtPlayerMove evt = (EvtPlayerMove)ScriptableObject.CreateInstance(typeof(EvtPlayerMove));

		evt.autoMoveState = autoMoveState;
		evt.tDestination  = tDestination;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		if(autoMoveState)
		{
			// Reads the destination's position only at this moment, so later movement of that
			// Transform does not change the target.
			PlayerInterface.instance.processAutoMoveToPosition(tDestination.position);
		}
		else
		{
			PlayerInterface.instance.clearAutoMove();
		}
		
		setComplete();
	}
}
