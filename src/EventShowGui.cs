/*
 * Inspector component that builds a GUI event from a tag to show and a showOnly flag.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventShowGui")]
public class EventShowGui : CutSceneEventSimple 
{
	public string 	tagToShow;
	public bool		showOnly;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtShowGui.create(tagToShow, showOnly));
	}
}
