/*
 * Wraps one music clip into a set-music cut-scene event.
 */
using UnityEngine;

public class EventSetMusic : CutSceneEventSimple 
{
	public AudioClip clipMusic;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtSetMusic.create(clipMusic));
	}
}
