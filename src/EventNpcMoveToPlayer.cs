/*
 * Queues an event that moves the named NPC toward the player, passing range and speedFactor (both
 * 0 by default) and whether to wait until it completes.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventNpcMoveToPlayer")]
public class EventNpcMoveToPlayer : CutSceneEventSimple
{
    //--------- EventNpcMoveToPlayer ---------
    public string npcName;
    public float range = 0;
    public bool waitTilComplete = false;
    public float speedFactor = 0;
   
    //--------- Methods ---------
    /// <summary>
    /// Creates the event.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtNpcMoveToPlayer.create(npcName, range, waitTilComplete, speedFactor);
    }
}
