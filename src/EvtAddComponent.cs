/*
 * Cut-scene event that finds an object by name and, if it carries a component with the given type
 * name, destroys that component; a missing object or component is ignored, and the event completes
 * either way.
 */
using UnityEngine;
using System;

public class EvtAddComponent : CutSceneEvent 
{
	protected string 		objName;
	protected string 		compName;

	//-------------------------------------------------------
	public static EvtAddComponent create(string objName, string compName)
	{
		EvtAddComponent evt = (EvtAddComponent)ScriptableObject.CreateInstance(typeof(EvtAddComponent));
		evt.objName = objName;
		evt.compName = compName;
		return (evt);
	}

	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		GameObject obj = GameObject.Find (objName);
		
		if (obj != null)
		{
			Component comp = obj.GetComponent(compName);
			
			if (comp != null)
			{
				GameObject.Destroy (comp);
			}
		}
		
		setComplete();
	}
}
