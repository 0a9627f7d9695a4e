/*
 * Turns physics on or off for a set of objects by switching each Rigidbody between simulated and
 * kinematic, then completes at once.
 */
using UnityEngine;

public class EvtTogglePhysics : CutSceneEvent
{
	protected bool			enablePhysics;
	protected GameObject[]	objects;
	
	public static EvtTogglePhysics create(bool enablePhysics, GameObject[] objects)
	{
		EvtTogglePhysics evt = (EvtTogglePhysics)ScriptableObject.CreateInstance(typeof(EvtTogglePhysics));

		evt.objects = objects;
		evt.enablePhysics = enablePhysics;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		for(int i=0; i<objects.Length; i++)
		{
			// Null entries and objects without a Rigidbody are skipped. Enabling physics sets
			// isKinematic to false, and disabling it sets isKinematic to true.
			if(objects[i] != null && objects[i].GetComponent<Rigidbody>() != null)
			{
				objects[i].GetComponent<Rigidbody>().isKinematic = !enablePhysics;
			}
		}
		
		setComplete();
    }
}
