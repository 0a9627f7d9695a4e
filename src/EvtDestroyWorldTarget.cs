/*
 * Forcibly destroys a fixed set of world targets with a given damage type and completes during the
 * same activation.
 */
using UnityEngine;

public class EvtDestroyWorldTarget : CutSceneEvent
{
    //--------------------------------
    protected WorldTarget[] targetsToDestroy;
    protected GameEventMgr.DamageType damageType;
    //--------------------------------
    public EvtDestroyWorldTarget()
    {
    }
    //--------------------------------
    public static EvtDestroyWorldTarget create(WorldTarget[] targetsToDestroy, GameEventMgr.DamageType damageType)
    {
        EvtDestroyWorldTarget evt = (EvtDestroyWorldTarget)ScriptableObject.CreateInstance(typeof(EvtDestroyWorldTarget));
        evt.targetsToDestroy = targetsToDestroy;
        evt.damageType = damageType;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        for (int i = 0; i < targetsToDestroy.Length; ++i)
        {
            // Each target's own current position is passed as the damage point; an empty array
            // destroys nothing and still completes.
            targetsToDestroy[i].forceDestroy(targetsToDestroy[i].transform.position, damageType);
        }
        setComplete();
    }
}
