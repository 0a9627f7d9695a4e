/*
 * Calls the jail's send-to-jail handler and completes at once. Skipping the step does nothing.
 */
using UnityEngine;

public class EvtSendToJail : CutSceneEvent 
{
	public static EvtSendToJail create()
	{
		EvtSendToJail evt = (EvtSendToJail)ScriptableObject.CreateInstance(typeof(EvtSendToJail));
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		Jail.instance.onSendToJail();
		
		setComplete();
	}

	public override void onSkip(CutScene cs)
	{

	}
}
