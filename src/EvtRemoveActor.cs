/*
 * Finds actors by name or by tag and calls the NPC removal routine on each one that is not the
 * player, then completes at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvtRemoveActor : CutSceneEvent 
{
	protected string   			actorObjName;
	/// <summary>
	/// When true, actorObjName is read as a tag and every tagged object is collected. When false,
	/// only the first object GameObject.Find returns for the name is used.
	/// </summary>
	public bool					nameIsTag;
	
	public static EvtRemoveActor create(string actorObjName, bool nameIsTag)
	{
		EvtRemoveActor evt = (EvtRemoveActor)ScriptableObject.CreateInstance(typeof(EvtRemoveActor));
	
		evt.actorObjName  = actorObjName;
		evt.nameIsTag = nameIsTag;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		// Matches are all gathered first and removed afterward in a separate loop.
		List<GameActor> removeActors = new List<GameActor>();

		if(nameIsTag)
		{
			GameObject[] foundActors = GameObject.FindGameObjectsWithTag(actorObjName);
			for(int i=0; i<foundActors.Length; i++)
			{
				GameActor actor = foundActors[i].GetComponent<GameActor>();
				if(actor != null)
				{
                    removeActors.Add(actor);
                }
			}
		}
		else
		{
			GameObject obj = GameObject.Find(actorObjName);
			if(obj != null)
			{
				GameActor actor = obj.GetComponent<GameActor>();
				if(actor != null)
				{
					removeActors.Add(actor);
				}
			}
		}

		foreach(GameActor ga in removeActors)
		{
			// The player actor is skipped even when it carries the matching tag or name.
			if(ga.isPlayer() == false)
			{
				ga.asNpc().onRemove();
			}
		}

		setComplete();
    }
}
