/*
 * Hands a clip to the music manager as the current music, passing false for its second flag, and
 * completes at once.
 */
using UnityEngine;

public class EvtSetMusic : CutSceneEvent
{
	public AudioClip clip;

	public static EvtSetMusic create(AudioClip clip)
	{
		EvtSetMusic evt = (EvtSetMusic)ScriptableObject.CreateInstance(typeof(EvtSetMusic));

		evt.clip = clip;
		
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		MusicMgr.instance.setCurrentMusic(clip, false);
		setComplete();
	}
}
