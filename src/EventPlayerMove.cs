/*
 * Inspector component whose createEvent turns its move flag and destination transform into a
 * player-move cut-scene event.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventPlayerMove")]
public class EventPlayerMove : CutSceneEventSimple 
{
	public bool autoMoveState 	= true;
	public Transform tDestination;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtPlayerMove.create(autoMoveState, tDestination));
	}
}
