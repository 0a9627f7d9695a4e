/*
 * Queues a fade of duration, 2 by default, passing the wait flag and camPosName through unchanged.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventFade")]
public class EventFade : CutSceneEventSimple
{
    //--------- EventFade ---------
    public float duration = 2.0f;
    public bool waitForFullDuration = false;
    public string camPosName;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtFade.create(duration, waitForFullDuration, camPosName);
    }
}
