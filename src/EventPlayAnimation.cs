/*
 * Queues a legacy animation on an object; by default it plays once on layer 1 at normal speed and
 * waits until finished.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventPlayAnimation")]
public class EventPlayAnimation : CutSceneEventSimple
{
    //--------- EventPlayAnimation ---------
    public string animName;
    public string actorNameToAnimate;
    public GameObject objToAnimate;
    public bool useActorModelIfFound;
    public bool waitTilFinished = true;
    public int animLayer = 1;
    public float animSpeed = 1.0f;
    public WrapMode animWrapMode = WrapMode.Once;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        // An assigned objToAnimate takes priority; when it is empty, the actor name goes to the
        // event instead.
        if (objToAnimate == null)
        {
            return EvtPlayAnimation.create(animName, actorNameToAnimate, waitTilFinished, animLayer, animSpeed, animWrapMode, useActorModelIfFound);
        }
        return EvtPlayAnimation.create(animName, objToAnimate, waitTilFinished, animLayer, animSpeed, animWrapMode, useActorModelIfFound);
    }
}
