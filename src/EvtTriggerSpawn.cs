using UnityEngine;

/// <summary>
/// Wakes a set of spawn points and has each bring out its actor; the cut scene continues at once.
/// </summary>
public class EvtTriggerSpawn : CutSceneEvent
{
	protected SpawnNpc[] spawns;

	public static EvtTriggerSpawn create(SpawnNpc[] spawns)
	{
		EvtTriggerSpawn evt = (EvtTriggerSpawn)ScriptableObject.CreateInstance(typeof(EvtTriggerSpawn));
		evt.spawns = spawns;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		triggerSpawns();
		setComplete();
	}

	public override void onSkip(CutScene cs)
	{
		// Spawned actors matter after the scene, so a skip still triggers them.
		if (!isComplete()) {
			triggerSpawns();
		}
	}

	protected void triggerSpawns()
	{
		if (spawns == null) {
			return;
		}
		for (int i = 0; i < spawns.Length; i++) {
			if (spawns[i] == null) {
				continue;
			}
			spawns[i].gameObject.SetActive(true);
			spawns[i].spawn();
		}
	}
}
