/*
 * Inspector component that builds an event setting a gate open or closed, open by default.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventToggleGate")]
public class EventToggleGate : CutSceneEventSimple 
{
	public Gate	gate;
	public bool	shouldBeOpen = true;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtToggleGate.create(gate, shouldBeOpen));
	}
}
