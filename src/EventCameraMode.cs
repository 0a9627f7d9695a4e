/*
 * Queues an event that switches the camera to the chosen mode, which is free by default.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCameraMode")]
public class EventCameraMode : CutSceneEventSimple
{
    //--------- EventCameraMode ---------
    public CameraMgr.Mode mode = CameraMgr.Mode.Free;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtCameraMode.create(mode);
    }
}
