/*
 * Inspector component that builds an event to stop audio on the chosen source object.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventStopAudioClip")]
public class EventStopAudioClip : CutSceneEventSimple 
{
	public GameObject	objSource;
	
	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtStopAudioClip.create(objSource));
	}
}
