/*
 * Inspector component that packages a quest id, step name and completion flag into a quest
 * cut-scene event.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventQuest")]
public class EventQuest : CutSceneEventSimple 
{
	public string 			questId;
	public string 			stepName;
	public bool 			complete;
	
	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtQuest.create(questId, stepName, complete));
	}
}
