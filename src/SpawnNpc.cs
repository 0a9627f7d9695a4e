using UnityEngine;

/// <summary>
/// A spawn point: when it starts (or is woken by a cut scene) it brings out its NPC at its own
/// position and facing, from prefabNpc or the prefab RESOURCE_BASE + prefabName.
/// </summary>
public class SpawnNpc : MonoBehaviour
{
	public static string RESOURCE_BASE = "npcs/";

	public GameObject prefabNpc;
	public string prefabName;
	/// <summary>
	/// NpcDef of the spawned actor when its prefab does not name one.
	/// </summary>
	public string npcId;
	public string spawnedName;

	protected GameActorNpc spawnedActor;

	void Start()
	{
		spawn();
	}

	public GameActorNpc getSpawnedActor()
	{
		return spawnedActor;
	}

	/// <summary>
	/// Spawns once; while the spawned NPC exists it is returned again.
	/// </summary>
	public GameActorNpc spawn()
	{
		if (spawnedActor != null)
		{
			return spawnedActor;
		}
		GameObject prefab = prefabNpc;
		if (prefab == null && Util.isValid(prefabName))
		{
			prefab = Resources.Load(RESOURCE_BASE + prefabName) as GameObject;
		}
		if (prefab == null)
		{
			return null;
		}
		GameObject obj = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
		obj.name = Util.isValid(spawnedName) ? spawnedName : prefab.name;
		spawnedActor = obj.GetComponent<GameActorNpc>();
		if (spawnedActor == null)
		{
			if (obj.GetComponent<CharacterController>() == null)
			{
				obj.AddComponent<CharacterController>();
			}
			spawnedActor = obj.AddComponent<GameActorNpc>();
		}
		if (Util.isValid(npcId) && !Util.isValid(spawnedActor.npcId))
		{
			spawnedActor.npcId = npcId;
		}
		return spawnedActor;
	}
}
