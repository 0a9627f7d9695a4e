/*
 * Inspector component that wraps an array of SpawnNpc references into a spawn-trigger cut-scene
 * event.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventTriggerSpawn")]
public class EventTriggerSpawn : CutSceneEventSimple 
{
	public SpawnNpc[]	spawns;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtTriggerSpawn.create(spawns));
	}
}
