/*
 * Inspector component that builds an actor-removal event from an object name and the nameIsTag
 * flag, both passed through unchanged.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventRemoveActor")]
public class EventRemoveActor : CutSceneEventSimple 
{
	public string 			actorObjName = string.Empty;
	public bool				nameIsTag;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtRemoveActor.create(actorObjName, nameIsTag));
	}
}
