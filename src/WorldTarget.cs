using UnityEngine;

/// <summary>
/// A breakable world object (a barrier, a wall). When destroyed its intact part goes, its broken
/// part appears with its pieces thrown away from the source, and the flag flagId is set so it stays
/// destroyed after a reload.
/// </summary>
public class WorldTarget : MonoBehaviour
{
	public string flagId;
	public GameObject objIntact;
	public GameObject objDestroyed;
	public float explodeSpeed = 5f;

	public bool isDestroyed;
	public GameEventMgr.DamageType lastDamageType;

	void Start()
	{
		if (objIntact == null) {
			objIntact = gameObject;
		}
		if (objDestroyed != null) {
			objDestroyed.SetActive(false);
		}
		if (GameMgr.instance != null && Util.isValid(flagId) && PlayerDataMgr.instance.achievementMgr.verifyAchievement(flagId)) {
			isDestroyed = true;
			objIntact.SetActive(false);
		}
	}

	public void forceDestroy(Vector3 sourcePos, GameEventMgr.DamageType damageType)
	{
		if (isDestroyed) {
			return;
		}
		isDestroyed = true;
		lastDamageType = damageType;

		if (Util.isValid(flagId)) {
			PlayerDataMgr.instance.achievementMgr.ensureAchievement(flagId);
		}

		if (objDestroyed != null) {
			objDestroyed.transform.parent = null;
			objDestroyed.SetActive(true);
			Rigidbody[] bodies = objDestroyed.GetComponentsInChildren<Rigidbody>();
			for (int i = 0; i < bodies.Length; i++) {
				Vector3 dir = bodies[i].transform.position - sourcePos;
				if (dir.sqrMagnitude < 0.0001f) {
					dir = Vector3.up;
				}
				bodies[i].velocity = dir.normalized * explodeSpeed;
			}
		}

		if (objIntact == null) {
			objIntact = gameObject;
		}
		objIntact.SetActive(false);
	}
}
