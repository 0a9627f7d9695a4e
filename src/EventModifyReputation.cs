/*
 * Queues an event that changes reputation by amount, which starts at 0 and is set in the editor.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventModifyReputation")]

public class EventModifyReputation : CutSceneEventSimple
{
    //--------- EventModifyReputation ---------
    public int amount = 0;
    
    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtModifyReputation.create(amount);
    }
}
