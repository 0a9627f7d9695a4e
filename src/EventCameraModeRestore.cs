/*
 * Queues an event that restores the camera mode; the component has no settings of its own.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCameraModeRestore")]
public class EventCameraModeRestore : CutSceneEventSimple
{
    //--------- EventCameraModeRestore ---------

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtCameraModeRestore.create();
    }
}
