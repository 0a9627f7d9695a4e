/*
 * Queues an event to detach tObject; EventAttachModel is the matching attach step.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventDetachModel")]
public class EventDetachModel : CutSceneEventSimple
{
    //--------- EventDetachModel ---------
    public Transform tObject;

    //--------- Methods ---------
    /// <summary>
    /// Detaches a model.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtDetachModel.create(tObject);
    }
}
