using UnityEngine;

/// <summary>
/// Shakes a named object (by default the main camera) with a TransformShaker, which removes itself
/// when its pulses are over; the cut scene continues at once.
/// </summary>
public class EvtTransformShaker : CutSceneEvent
{
	protected string objName;
	protected int numPulses;
	protected float pulsePower;
	protected float pulseDuration;

	public static EvtTransformShaker create(string objName, int numPulses, float pulsePower, float pulseDuration)
	{
		EvtTransformShaker evt = (EvtTransformShaker)ScriptableObject.CreateInstance(typeof(EvtTransformShaker));
		evt.objName = objName;
		evt.numPulses = numPulses;
		evt.pulsePower = pulsePower;
		evt.pulseDuration = pulseDuration;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		// The name is tried as an object name first and then as a tag, so "MainCamera" finds the
		// camera whatever it is called.
		GameObject obj = GameObject.Find(objName);
		if (obj == null) {
			obj = GameObject.FindWithTag(objName);
		}

		if (obj != null) {
			TransformShaker shaker = obj.AddComponent<TransformShaker>();
			shaker.numPulses = numPulses;
			shaker.pulsePower = pulsePower;
			shaker.pulseDuration = pulseDuration;
		}
		setComplete();
	}

	public override void onSkip(CutScene cs)
	{
	}
}
