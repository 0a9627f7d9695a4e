/*
 * Keeps a static registry of actor model definitions keyed by id, which addActorModelDef fills and
 * clearDefs empties. getActorModelDef returns null for a null, empty or unknown id, and prints a
 * message for an unknown one.
 */
using UnityEngine;

using System.Collections.Generic;

public class ActorModelDefMgr : MonoBehaviour {
	
	public static string[]resourceFiles = {
		"modelPlayer",
		"modelNpc"
		};
	
	static Dictionary<string,ActorModelDef> dictActorModelDef = new Dictionary<string, ActorModelDef>();
	
	void Awake()
	{
	}
	
	public static void clearDefs()
	{
		dictActorModelDef.Clear();
	}
	
	public static void addActorModelDef(ActorModelDef def)
	{
		// A duplicate id is reported and skipped, so the first definition added for an id stays.
		if(dictActorModelDef.ContainsKey(def.id))
		{
			MonoBehaviour.print("ActorModel definition already exists for ActorModel " + def.id);
		}
		else
		{
			dictActorModelDef.Add(def.id,def);
		}
	}
	
	public static ActorModelDef getActorModelDef(string id)
	{
		if(id == null || id == string.Empty)
		{
			return null;
		}
		
		ActorModelDef item = null;
		if(dictActorModelDef.TryGetValue(id,out item))
		{
			return item;
		}
		
		MonoBehaviour.print("Actor Model def not found: " + id);
		
		return null;
	}
}
