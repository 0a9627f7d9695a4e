/*
 * Queues an event that makes the NPC matched by npcName attack; nameIsTag treats the string as a
 * tag rather than a name.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventNpcAttack")]
public class EventNpcAttack : CutSceneEventSimple
{
    //--------- EventNpcAttack ---------
    public string npcName;
    public bool nameIsTag = false;

    //--------- Methods ---------
    /// <summary>
    /// Creates the event.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtNpcAttack.create(npcName, nameIsTag);
    }
}
