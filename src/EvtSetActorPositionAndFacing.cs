/*
 * Places an actor at a Transform's position and yaw, drops it to the ground and completes at once.
 * An invalid name targets the main player actor. The player is moved through its own
 * position-and-rotation setter and can trigger a nearby-NPC refresh. Any other actor has its
 * transform set directly and can have its controller's seek position reset to the new spot.
 */
using UnityEngine;

public class EvtSetActorPositionAndFacing : CutSceneEvent
{
	protected string 			actorObjName;
	protected Transform			tPos;
	protected bool				updateSeekPosition;
	protected bool				updateNearbyNpcs;

	public static EvtSetActorPositionAndFacing create(string actorObjName, Transform tPos)
	{
		// Both extra updates default to off.
		return create(actorObjName, tPos, false, false);
	}
	
	public static EvtSetActorPositionAndFacing create(string actorObjName, Transform tPos, bool updateSeekPosition, bool updateNearbyNpcs)
	{
		EvtSetActorPositionAndFacing evt = (EvtSetActorPositionAndFacing)ScriptableObject.CreateInstance(typeof(EvtSetActorPositionAndFacing));

		evt.actorObjName  = actorObjName;
		evt.tPos = tPos;
		evt.updateSeekPosition = updateSeekPosition;
		evt.updateNearbyNpcs = updateNearbyNpcs;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
        GameObject obj = null;

        if(Util.isValid(actorObjName) == false)
        {
            obj = PlayerDataMgr.instance.mainActor.gameObject;
        }
        else
        {
            obj = GameObject.Find(actorObjName);
        }

        if(obj != null)
		{
			GameActor actor = obj.GetComponent<GameActor>();
			if(actor != null)
			{
				if(actor.isPlayer())
				{
					// Only the Y angle of tPos is kept, so a tilted marker still leaves the actor
					// upright.
					actor.asPlayer().setWorldPositionAndRotation(tPos.position, Quaternion.Euler(0, tPos.eulerAngles.y, 0), false);
					actor.placeMyselfOnGround();

					if(updateNearbyNpcs)
					{
						MyGameMgr.getInstance().updateNearbyNpcs(true);
					}
				}
				else
				{
					actor.myTransform.position = tPos.position;
					actor.myTransform.rotation = Quaternion.Euler(0, tPos.eulerAngles.y, 0);
					actor.placeMyselfOnGround();

					// Runs after placeMyselfOnGround, so seekPos takes the grounded position
					// rather than the raw marker position. updateSeekPosition has no effect on the
					// player, and updateNearbyNpcs has none on other actors.
					if(updateSeekPosition)
					{
						actor.getStateMgr().getActorController().seekPos = actor.myTransform.position;
						actor.getStateMgr().getActorController().resetPathTimer();
					}
				}
			}
		}
		
		setComplete();
    }
}
