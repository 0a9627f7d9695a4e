using UnityEngine;

[AddComponentMenu("CutScenes/EventClearInventory")]

public class EventClearInventory : CutSceneEventSimple
{
    //--------- EventClearInventory ---------

    //--------- Methods ---------
    /// <summary>
    /// Creates the event.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // Takes no settings.
        return EvtClearInventory.create();
    }
}
