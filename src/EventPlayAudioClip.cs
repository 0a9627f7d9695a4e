/*
 * Inspector component that builds a play-audio cut-scene event for its own object, first adding an
 * AudioSource there if none exists.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventPlayAudioClip")]
public class EventPlayAudioClip : CutSceneEventSimple 
{
	public AudioClip clip;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		//-- make sure an audio source is attached
		if( GetComponent<AudioSource>() == null )
		{
			gameObject.AddComponent<AudioSource>();
		}

		return (EvtPlayAudioClip.create( gameObject, clip ));
	}
}
