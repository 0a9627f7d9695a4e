using UnityEngine;

/// <summary>
/// An area that may bring out NPCs when the player first comes within spawnRange: with
/// spawnChance percent (always when alwaysSpawn is set), count NPCs from prefabs at random places
/// within radius.
/// </summary>
public class SpawnArea : MonoBehaviour
{
	/// <summary>
	/// Set by test scenes so every area spawns.
	/// </summary>
	public static bool alwaysSpawn = false;

	public GameObject[] prefabs = new GameObject[0];
	public int count = 1;
	public float radius = 5f;
	public float spawnRange = 40f;
	public int spawnChance = 50;

	protected bool isChecked;

	void Update()
	{
		if (isChecked || prefabs.Length == 0)
		{
			return;
		}
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null)
		{
			return;
		}
		if (Vector3.Distance(PlayerInterface.instance.currentActor.myTransform.position, transform.position) > spawnRange)
		{
			return;
		}
		isChecked = true;
		if (alwaysSpawn || Random.Range(0, 100) < spawnChance)
		{
			spawn();
		}
	}

	protected void spawn()
	{
		for (int i = 0; i < count; i++)
		{
			GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];
			if (prefab == null)
			{
				continue;
			}
			Vector2 offset = Random.insideUnitCircle * radius;
			Vector3 pos = transform.position + new Vector3(offset.x, 0f, offset.y);
			float height;
			if (MyGameMgr.getInstance() != null && MyGameMgr.getInstance().getWorldHeight(pos, out height))
			{
				pos.y = height;
			}
			GameObject obj = Instantiate(prefab, pos, Quaternion.Euler(0f, Random.Range(0f, 360f), 0f)) as GameObject;
			obj.name = prefab.name;
		}
	}
}
