/*
 * Inspector component that builds an event moving a named object through a series of destination
 * transforms; create takes speed before faceDirFirst, then the move parameter and wait flag.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventTransformMoverAnimator")]
public class EventTransformMoverAnimator : CutSceneEventSimple 
{
	public string		objName;
	public Transform[]	tDestPos;
	public bool			faceDirFirst;
	public float 		speed;
	public string		paramMove;
	public bool			waitTilFinished;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtTransformMoverAnimator.create(objName, tDestPos, speed, faceDirFirst, paramMove, waitTilFinished));
	}
}
