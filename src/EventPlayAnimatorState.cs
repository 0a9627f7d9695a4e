/*
 * Queues an event that plays the animator state animName on a target chosen when the cut scene
 * begins.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventPlayAnimatorState")]
public class EventPlayAnimatorState : CutSceneEventSimple
{
    //--------- EventPlayAnimatorState ---------
    public string animName;
    public string actorNameToAnimate;
    public SpawnNpc spawnNpcLink;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        // Priority is the named object first (as its GameActor if it has one, otherwise the raw
        // object), then the linked spawner's object, then the player's main actor.
        if (Util.isValid(actorNameToAnimate))
        {
            // GameObject.Find searches only active objects.
            GameObject obj = GameObject.Find(actorNameToAnimate);
            GameActor actor = obj.GetComponent<GameActor>();
            if (actor != null)
            {
                return EvtPlayAnimatorState.create(actor, animName);
            }
            return EvtPlayAnimatorState.create(obj, animName);
        }
        if (spawnNpcLink != null)
        {
            return EvtPlayAnimatorState.create(spawnNpcLink.gameObject, animName);
        }
        return EvtPlayAnimatorState.create(PlayerDataMgr.instance.mainActor, animName);
    }
}
