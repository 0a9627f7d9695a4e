/*
 * Stops the AudioSource on a given object if it has one, then completes at once. An object without
 * an AudioSource is left untouched and the step still completes.
 */
using UnityEngine;

public class EvtStopAudioClip : CutSceneEvent
{
	protected GameObject 	objSource;

	public static EvtStopAudioClip create(GameObject objSource)
	{
		EvtStopAudioClip evt = (EvtStopAudioClip)ScriptableObject.CreateInstance(typeof(EvtStopAudioClip));
		
		evt.objSource = objSource;
		
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		if(objSource.GetComponent<AudioSource>() != null)
		{
			objSource.GetComponent<AudioSource>().Stop();
		}
		
		setComplete();
    }

	public override void onSkip(CutScene cs)
	{
	
    }
}
