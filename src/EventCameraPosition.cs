using UnityEngine;

[AddComponentMenu("CutScenes/EventCameraPosition")]
public class EventCameraPosition : CutSceneEventSimple
{
    //--------- EventCameraPosition ---------
    public string objPositionName;
    public Transform tPositionFallback;

    //--------- Methods ---------
    /// <summary>
    /// Sets the camera to the specified object position.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // The fallback transform is passed alongside the named position.
        return EvtCameraPosition.create(objPositionName, tPositionFallback);
    }
}
