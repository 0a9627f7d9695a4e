/*
 * Cut-scene event that picks a father model id matching the player's default model and assigns it
 * to the GameActor on the object named "Father", which must exist. configure runs on activation
 * and again from onSkip.
 */
using UnityEngine;
using System;

public class EvtConfigureFather : CutSceneEvent 
{
	//-------------------------------------------------------
	public static EvtConfigureFather create()
	{
		EvtConfigureFather evt = (EvtConfigureFather)ScriptableObject.CreateInstance(typeof(EvtConfigureFather));
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		configure();
		setComplete();
	}
	
	//-------------------------------------------------------
	protected void configure()
	{
		string modelId = PlayerInterface.instance.currentActor.defaultModelId;
		string fatherModelId = null;

		// Matching is by substring of the default model id: "elf" is tested before "troll", so an
		// id containing both gets the elf father, and anything else falls back to the human
		// father.
		if (modelId.Contains ("elf"))
		{
			fatherModelId = "elfMaleFather";
		}
		else if (modelId.Contains ("troll"))
		{
			fatherModelId = "trollMaleFather";
		}
		else
		{
			fatherModelId = "humanMaleFather";
		}

		GameObject objFather = GameObject.Find("Father");
		GameActor actor = objFather.GetComponent<GameActor>();
		actor.modelId = fatherModelId;
		Debug.Log ("Setting father model ID: " + actor.modelId);
	}

	//-------------------------------------------------------
	public override void onSkip(CutScene cs)
	{
		configure();
	}
}
