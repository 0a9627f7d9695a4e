/*
 * Turns an actor, found by object name, to a fixed yaw angle around the Y axis.
 */
using UnityEngine;

public class EvtSetActorFacing : CutSceneEvent
{
	protected string   			actorObjName;
	protected float				angleY;
	protected bool				lerp;

	public static EvtSetActorFacing create(string actorObjName, float angleY, bool lerp)
	{
		EvtSetActorFacing evt = (EvtSetActorFacing)ScriptableObject.CreateInstance(typeof(EvtSetActorFacing));
		
		evt.actorObjName  = actorObjName;
		evt.angleY = angleY;
		evt.lerp = lerp;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		// The immediate path sets the rotation to angleY degrees on Y with zero X and Z, dropping
		// any tilt, and completes in the same call.
		if(!lerp)
		{
			GameObject go = GameObject.Find(actorObjName);
			GameActor actor = go.GetComponent<GameActor>();
			actor.myTransform.rotation = Quaternion.Euler(0, angleY, 0);
			setComplete();
		}
    }
}
