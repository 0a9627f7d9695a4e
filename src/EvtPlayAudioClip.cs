/*
 * Assigns a clip to the AudioSource on a given object, starts it and completes at once, so the
 * sound keeps playing while later cutscene steps run.
 */
using UnityEngine;

public class EvtPlayAudioClip : CutSceneEvent
{
	protected GameObject 	objSource;
	protected AudioClip 	clip;

	public static EvtPlayAudioClip create(GameObject objSource, AudioClip clip)
	{
		EvtPlayAudioClip evt = (EvtPlayAudioClip)ScriptableObject.CreateInstance(typeof(EvtPlayAudioClip));

		evt.objSource = objSource;
		evt.clip = clip;

		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		objSource.GetComponent<AudioSource>().clip = clip;
		objSource.GetComponent<AudioSource>().Play();
		
		setComplete();
	}

	/// <summary>
	/// Skipping does nothing, so a clip that has already started is left playing.
	/// </summary>
	public override void onSkip(CutScene cs)
	{

	}
}
