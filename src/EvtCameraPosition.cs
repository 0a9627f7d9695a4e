/*
 * Cut-scene event that copies a transform's position and rotation onto the main camera, completing
 * at once. The transform is looked up by objName when that name is non-null and an object is
 * found; otherwise the transform given to create is used.
 */
using UnityEngine;

public class EvtCameraPosition : CutSceneEvent 
{
	protected string	    objName;
	protected Transform     t;
	
	//-------------------------------------------------------
	public static EvtCameraPosition create(string objName)
	{
		EvtCameraPosition evt = (EvtCameraPosition)ScriptableObject.CreateInstance(typeof(EvtCameraPosition));
		evt.objName = objName;
		evt.t = null;
		return (evt);
	}
	
	//-------------------------------------------------------
	public static EvtCameraPosition create(string objName, Transform t)
	{
		EvtCameraPosition evt = (EvtCameraPosition)ScriptableObject.CreateInstance(typeof(EvtCameraPosition));
		evt.objName = objName;
		evt.t = t;
		return (evt);
	}

	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		Transform t = this.t;
		
		// A found named object wins over the stored transform; with objName null or unmatched, t
		// must be non-null, and the one-argument create leaves it null.
		if (objName != null)
		{
			GameObject  gameObj;
			gameObj = GameObject.Find(objName);
			
			if (gameObj != null)
			{
				t = gameObj.transform;
			}
		}
		
		Camera.main.transform.position = t.position;
		Camera.main.transform.rotation = t.rotation;
		
		setComplete();
	}
}
