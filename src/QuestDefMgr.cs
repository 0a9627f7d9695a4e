/*
 * Keeps quest definitions in a static table keyed by id. The first definition for an id stays and
 * later ones are only logged.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestDefMgr : MonoBehaviour
{
    public static string[] resourceFiles = {
        "questDatabase",
        "questOther"
    };

	static Dictionary<string,QuestDef> dictQuestDef = new Dictionary<string, QuestDef>();
	
	public static void clearDefs()
	{
        dictQuestDef.Clear();
	}

	public static void loadQuestDefs()
	{

	}
	
	public static void addQuestDef(QuestDef def)
	{
        if (dictQuestDef.ContainsKey(def.id))
        {
            print("Quest definition already exists for Quest " + def.id);
        }
        else
        {
            dictQuestDef.Add(def.id, def);
        }
	}
	
	public static QuestDef getQuestDef(string id) 
	{
		QuestDef def = null;
		if(dictQuestDef.TryGetValue(id, out def)) {
			return def;
		}

		// An unknown id logs an error and, through Debug.Break, pauses the editor before returning
		// null; there is no null or empty check before TryGetValue.
		Debug.LogError("Quest ID not found: " + id);
		Debug.Break();
		return null;
	}
	
};
