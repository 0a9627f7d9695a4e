/*
 * Cut-scene event that sends the SwipeLook activate message to one target object and completes in
 * the same step; its onSkip override is empty.
 */
using UnityEngine;

public class EvtActivate : CutSceneEvent 
{
	protected GameObject	objTarget;

	//-------------------------------------------------------
	public static EvtActivate create(GameObject objTarget)
	{
		EvtActivate evt = (EvtActivate)ScriptableObject.CreateInstance(typeof(EvtActivate));
		evt.objTarget = objTarget;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		// DontRequireReceiver keeps SendMessage from raising an error when nothing on the target
		// handles the message.
		objTarget.SendMessage(SwipeLook.MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver );
		setComplete();
	}

	//-------------------------------------------------------
	public override void onSkip(CutScene cs)
	{
	}
}
