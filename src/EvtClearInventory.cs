/*
 * Cut-scene event that clears the current player actor's inventory and completes at once; its
 * onSkip override is empty, so skipping leaves the inventory untouched.
 */
using UnityEngine;

public class EvtClearInventory : CutSceneEvent 
{

	//-------------------------------------------------------
	public static EvtClearInventory create()
	{
		EvtClearInventory evt = (EvtClearInventory)ScriptableObject.CreateInstance(typeof(EvtClearInventory));

		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		PlayerInterface.instance.currentActor.inventory.clear();
		setComplete();
	}

	//-------------------------------------------------------
	public override void onSkip(CutScene cs)
	{
	}
}
