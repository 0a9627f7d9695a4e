/*
 * Keeps NPC definitions in a static table keyed by id. The first definition for an id stays and
 * later ones are only logged. Lookup returns null for a null, empty or unknown id, and logs only
 * the unknown case.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcDefMgr : MonoBehaviour 
{  
    public static string[] resourceFiles = {
        "npcDatabase",
        "npcOther"
    };

	static Dictionary<string,NpcDef> dictNpcDef = new Dictionary<string, NpcDef>();
	
	void Awake() 
	{		
	}

	public static void clearDefs()
	{
        dictNpcDef.Clear();
	}
	
	public static void addNpcDef( NpcDef def ) 
	{
		if(dictNpcDef.ContainsKey(def.id)) {
			print("Npc definition already exists for Npc "+def.id);
		} else {
			dictNpcDef.Add(def.id, def);
		}				
	}
	
	
	// NOTE: Might return null
	public static NpcDef getNpcDef(string id) 
	{
        if (id == null || id == string.Empty) 
		{
			return null;
		}
		
		NpcDef def = null;

		if ( dictNpcDef.TryGetValue(id, out def) ) 
		{
			return def;
		}

		print("Npc def not found: "+id);
		return null;
	}

	/// <summary>
	/// Must run after quest definitions are loaded: it looks up each quest id listed by any NPC and
	/// sets isAutoQuest on that shared QuestDef.
	/// </summary>
	public static void markAutoQuests()
	{
		foreach(NpcDef npcDef in dictNpcDef.Values)
		{
			foreach(string questId in npcDef.listAutoQuest)
			{
				QuestDef questDef = QuestDefMgr.getQuestDef(questId);
				questDef.isAutoQuest = true;
			}
			
		}

	}
			
		
};
