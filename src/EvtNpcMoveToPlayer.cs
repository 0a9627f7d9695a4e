/*
 * Sends a named NPC into its approach state with a range and speed factor. The event then either
 * completes at once or waits until the NPC's state manager reports the wait state.
 */
using UnityEngine;

public class EvtNpcMoveToPlayer : CutSceneEvent
{
    //--------------------------------
    public string gameObjectName;
    public float range;
    public bool waitTilComplete;
    public float speedFactor;
    protected GameActorNpc actorNpc;


    //--------------------------------
    public EvtNpcMoveToPlayer()
    {
    }
    //--------------------------------
    public static EvtNpcMoveToPlayer create(string name, float range, bool waitTilComplete, float speedFactor)
    {
        EvtNpcMoveToPlayer evt = (EvtNpcMoveToPlayer)ScriptableObject.CreateInstance(typeof(EvtNpcMoveToPlayer));

        evt.gameObjectName = name;
        evt.range = range;
        evt.waitTilComplete = waitTilComplete;
        evt.speedFactor = speedFactor;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        GameObject go = GameObject.Find(gameObjectName);
        if (go != null)
        {
            actorNpc = go.GetComponent<GameActorNpc>();
            if (actorNpc != null)
            {
                ActorStateDataSimple stateData = new ActorStateDataSimple();
                // The range goes into the approach state's data as fData, and the speed factor and
                // data are both set before the state is readied.
                stateData.fData = range;
                actorNpc.speedFactor = speedFactor;
                actorNpc.getStateMgr().setStateData(ActorState.StateId.APPROACH, stateData);
                actorNpc.getStateMgr().readyState(ActorState.StateId.APPROACH);
            }
        }
        if (!waitTilComplete)
        {
            setComplete();
        }
    }
    public override void onUpdate(CutScene cs)
    {
        if (waitTilComplete)
        {
            // Completion needs a found NPC whose current state is WAIT; if no NPC was found, this
            // check never passes.
            if (actorNpc != null && actorNpc.getStateMgr().getCurrentStateId() == ActorState.StateId.WAIT)
            {
                setComplete();
            }
        }
    }
    public override void onSkip(CutScene cs)
    {
    }
}
