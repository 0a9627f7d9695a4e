/*
 * Cut-scene event that sets a root object's active state through GameUtil.setActiveState and
 * completes immediately; its onSkip override is empty, so skipping never changes the state.
 */
using UnityEngine;

public class EvtActivateHierarchy : CutSceneEvent 
{
	protected GameObject	objRoot;
	protected bool			activeState;

	//-------------------------------------------------------
	public static EvtActivateHierarchy create(GameObject objRoot, bool activeState)
	{
		EvtActivateHierarchy evt = (EvtActivateHierarchy)ScriptableObject.CreateInstance(typeof(EvtActivateHierarchy));
		evt.objRoot = objRoot;
		evt.activeState = activeState;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		GameUtil.setActiveState( objRoot, activeState );
		setComplete();
	}

	//-------------------------------------------------------
	public override void onSkip(CutScene cs)
	{
	}
}
