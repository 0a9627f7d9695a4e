/*
 * Inspector component that builds a shake event for a named object, by default MainCamera with 3
 * pulses of power 0.5 and pulse duration 1.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventTransformShaker")]
public class EventTransformShaker : CutSceneEventSimple 
{
	public string		objName = "MainCamera";
	public int			numPulses = 3;
	public float		pulsePower = 0.5f;
	public float		pulseDuration = 1;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtTransformShaker.create(objName, numPulses, pulsePower, pulseDuration));
	}
}
