/*
 * Cut-scene event that places the main camera range units from an actor along dirFromActor, lifted
 * by height, and aims it at the point height above the actor, completing at once.
 */
using UnityEngine;

public class EvtCameraLookAtActor : CutSceneEvent 
{
	protected Actor		actor;
	protected Vector3 	dirFromActor;
	protected float		range = 3;
	protected float		height = 1.5f;

	//-------------------------------------------------------
	public static EvtCameraLookAtActor create(Actor actor, Vector3 dirFromActor, float height, float range)
	{
		EvtCameraLookAtActor evt = (EvtCameraLookAtActor)ScriptableObject.CreateInstance(typeof(EvtCameraLookAtActor));
		evt.actor = actor;
		evt.dirFromActor = dirFromActor;
		evt.range = range;
		evt.height = height;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		Transform tActor = actor.myTransform;
		// dirFromActor is not normalized, so its length scales the distance; for example, with
		// height 1.5, range 3 and direction (0,0,1), the camera sits at the actor plus (0,1.5,3)
		// and looks back along -Z.
		Camera.main.transform.position = tActor.position + new Vector3(0, height, 0) + range * dirFromActor;
		Camera.main.transform.rotation = Quaternion.LookRotation(tActor.position + new Vector3(0, height, 0) - Camera.main.transform.position);
		setComplete();
	}
}
