/*
 * Queues an event that destroys the listed world targets, passing damageType along with the array.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventDestroyWorldTarget")]
public class EventDestroyWorldTarget : CutSceneEventSimple
{
    //--------- EventDestroyWorldTarget ---------
    public WorldTarget[] targetsToDestroy;
    public GameEventMgr.DamageType damageType;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtDestroyWorldTarget.create(targetsToDestroy, damageType);
    }
}
