/*
 * Queues a pause of duration, 5 by default, between cut scene steps.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventDelay")]
public class EventDelay : CutSceneEventSimple
{
    //--------- EventDelay ---------
    public float duration = 5.0f;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtDelay.create(duration);
    }
}
