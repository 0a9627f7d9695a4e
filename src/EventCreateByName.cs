/*
 * Creates an event from its class name through CutSceneEvent.fromTypeName, so an event type can be
 * queued without a dedicated component.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCreateByName")]

public class EventCreateByName : CutSceneEventSimple
{
    //--------- EventCreateByName ---------
    public string evtTypeName;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return CutSceneEvent.fromTypeName(evtTypeName);
    }
}
