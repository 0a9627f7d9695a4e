/*
 * Inspector component that builds a facing event for the named actor, "Player" by default, with a
 * Y angle, always passing false as the third argument.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventSetActorFacing")]
public class EventSetActorFacing : CutSceneEventSimple 
{
	public string 	actorObjName = "Player";
	public float 	angleY;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtSetActorFacing.create(actorObjName, angleY, false));
	}
}
