/*
 * Puts one named NPC, or every NPC with a given tag, into a given actor state with given data.
 * States can optionally be processed at once, and the event completes during the same activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvtNpcState : CutSceneEvent
{
    //--------------------------------
    public string gameObjectName;
    public bool nameIsTag;
    public bool processImmediately;
    public ActorState.StateId stateId;
    public ActorStateData stateData;
    //--------------------------------
    public EvtNpcState()
    {
    }
    //--------------------------------
    public static EvtNpcState create(string name,bool nameIsTag, bool processImmediately, ActorState.StateId stateId, ActorStateData stateData)
    {
        EvtNpcState evt = (EvtNpcState)ScriptableObject.CreateInstance(typeof(EvtNpcState));

        evt.gameObjectName = name;
        evt.nameIsTag = nameIsTag;
        evt.processImmediately = processImmediately;
        evt.stateId = stateId;
        evt.stateData = stateData;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        List<GameObject> list = new List<GameObject>();

        // Find returns at most one active object by name, while the tag search returns every
        // active object with the tag.
        if (!nameIsTag)
        {
            GameObject go = GameObject.Find(gameObjectName);
            if (go != null)
            {
                list.Add(go);
            }
        }
        else
        {
            GameObject[] goList = GameObject.FindGameObjectsWithTag(gameObjectName);
            for (int i = 0; i < goList.Length; ++i)
            {
                list.Add(goList[i]);
            }
        }
        foreach (GameObject go in list)
        {
            GameActorNpc npc = go.GetComponent<GameActorNpc>();
            if (npc != null)
            {
                // Data is set for the same stateId before readyState so the readied state has it
                // available.
                npc.getStateMgr().setStateData(stateId,stateData);
                npc.getStateMgr().readyState(stateId);
                if (processImmediately)
                {
                    // With processImmediately, processStates is called during this activation
                    // instead of being left for a later call.
                    npc.getStateMgr().processStates();
                }
                Debug.Log("set npc state for: " + go.name + " to : "+stateId.ToString());
            }
        }

        setComplete();
    }
    public override void onSkip(CutScene cs)
    {
    }
}
