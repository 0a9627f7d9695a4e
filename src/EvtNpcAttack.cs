/*
 * Makes NPCs attack the player's current actor. Targets are either the single active object with
 * the given name or every active object with the given tag, and each one with a GameActorNpc
 * component is told through its state manager to attack. The event completes during the same
 * activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvtNpcAttack : CutSceneEvent
{
    //--------------------------------
    public string gameObjectName;
    public bool nameIsTag;
    //--------------------------------
    public EvtNpcAttack()
    {
    }
    //--------------------------------
    public static EvtNpcAttack create(string name, bool nameIsTag)
    {
        EvtNpcAttack evt = (EvtNpcAttack)ScriptableObject.CreateInstance(typeof(EvtNpcAttack));
        evt.gameObjectName = name;
        evt.nameIsTag = nameIsTag;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        List<GameObject> list = new List<GameObject>();

        // GameObject.Find returns at most one match, while the tag search collects every match;
        // neither finds inactive objects.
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
            // Objects without an NPC component are skipped, so a tag may cover NPCs and other
            // objects alike.
            if (npc != null)
            {
                npc.getStateMgr().attackGameActor(PlayerInterface.instance.currentActor);
            }
        }

        setComplete();
    }
    public override void onSkip(CutScene cs)
    {
    }
}
