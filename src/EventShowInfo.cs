/*
 * Inspector component that forwards a title, a message, an optional highlight with its relative
 * position, and a flash flag into an info cut-scene event.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventShowInfo")]
public class EventShowInfo : CutSceneEventSimple 
{
	public string 		title;
	public string 		msg;
	public bool			showHilight;
	public Vector2 		relPosHilight;
	public bool			flash;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtShowInfo.create(title, msg, showHilight, relPosHilight, flash));
	}
}
