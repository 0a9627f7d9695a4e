/*
 * Inspector component that builds an event enabling, by default, or disabling physics on an array
 * of objects; create takes the flag before the array.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventTogglePhysics")]
public class EventTogglePhysics : CutSceneEventSimple 
{
	public GameObject[] objects;
	public bool	enablePhysics = true;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtTogglePhysics.create(enablePhysics, objects));
	}
}
