using UnityEngine;

[AddComponentMenu("CutScenes/EventActivate")]
public class EventActivate : CutSceneEventSimple
{
    //--------- EventActivate ---------
    public GameObject objTarget;

    //--------- Methods ---------
    /// <summary>
    /// Sets the active state of an object.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // The event is built from the object assigned when the scene starts.
        return EvtActivate.create(objTarget);
    }
}
