/*
 * Queues an event that puts the NPC found by name, or by tag when nameIsTag is set, into stateId
 * (GUARD by default) with stateData, optionally processing it immediately.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventNpcState")]
public class EventNpcState : CutSceneEventSimple
{
    //--------- EventNpcState ---------
    public string npcName;
    public bool nameIsTag = false;
    public bool processImmediately = false;
    public ActorState.StateId stateId = ActorState.StateId.GUARD;
    public ActorStateDataSimple stateData;
    
    //--------- Methods ---------
    /// <summary>
    /// Creates the event.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtNpcState.create(npcName, nameIsTag, processImmediately, stateId, stateData);
    }
}
