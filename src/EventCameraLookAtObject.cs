/*
 * Queues an event that points the camera at the object named objLookAtName, passing height (1.5 by
 * default) and range (3 by default) unchanged.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCameraLookAtObject")]
public class EventCameraLookAtObject : CutSceneEventSimple
{
    //--------- EventCameraLookAtObject ---------
    public string objLookAtName;
    public float height = 1.5f;
    public float range = 3.0f;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtCameraLookAtObject.create(objLookAtName, height, range);
    }
}
