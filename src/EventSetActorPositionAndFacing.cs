/*
 * Inspector component that builds an event placing the named actor, "Player" by default, at a
 * transform, with flags for updating its seek position and nearby NPCs passed through unchanged.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventSetActorPositionAndFacing")]
public class EventSetActorPositionAndFacing : CutSceneEventSimple 
{
	public string 		actorObjName = "Player";
	public Transform 	tPos;
	public bool			updateSeekPosition;
	public bool			updateNearbyNpcs;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtSetActorPositionAndFacing.create(actorObjName, tPos, updateSeekPosition, updateNearbyNpcs));
	}
}
