/*
 * Queues a cross-fade to stateName after delay, optionally on the game model.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCrossFade")]
public class EventCrossFade : CutSceneEventSimple
{
    //--------- EventCrossFade ---------
    public string stateName;
    public string actorNameToAnimate;
    public GameObject objToAnimate;
    public float delay;
    public bool useGameModelIfFound = true;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        // A directly assigned object wins; otherwise the actor name is passed for the event to
        // resolve.
        if (objToAnimate == null)
        {
            return EvtCrossFade.create(stateName, actorNameToAnimate, useGameModelIfFound, delay);
        }
        return EvtCrossFade.create(stateName, objToAnimate, useGameModelIfFound, delay);
    }
}
