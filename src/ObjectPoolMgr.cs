using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns the object pools. Free copies wait inactive under tPoolRoot, which lives across scene
/// loads; a retrieved copy is active until it is returned.
/// </summary>
public class ObjectPoolMgr : MonoBehaviour
{
	public static ObjectPoolMgr instance;

	public Transform tPoolRoot;

	protected Dictionary<string, ObjectPool> dictPools = new Dictionary<string, ObjectPool>();		// by pool name or resource path
	protected Dictionary<GameObject, ObjectPool> dictAutoPools = new Dictionary<GameObject, ObjectPool>();	// by prefab
	protected Dictionary<GameObject, int> dictRetrieveCount = new Dictionary<GameObject, int>();	// lets a delayed return skip a copy retrieved again meanwhile
	protected HashSet<GameObject> setEmissionStopped = new HashSet<GameObject>();

	void Awake()
	{
		instance = this;

		GameObject objRoot = new GameObject("ObjectPoolRoot");
		DontDestroyOnLoad(objRoot);
		tPoolRoot = objRoot.transform;
	}

	/// <summary>
	/// Creates the named pool with size inactive copies of src. A pool that already exists under
	/// that name is kept and returned.
	/// </summary>
	public ObjectPool createObjectPool(string poolName, GameObject src, int size)
	{
		ObjectPool pool = null;
		if (dictPools.TryGetValue(poolName, out pool))
		{
			return pool;
		}

		pool = newPool(poolName, src, size);
		dictPools.Add(poolName, pool);
		return pool;
	}

	public GameObject retrieveObject(string poolName)
	{
		ObjectPool pool = null;
		if (!dictPools.TryGetValue(poolName, out pool))
		{
			Debug.Log("Object pool not found: " + poolName);
			return null;
		}
		return retrieveFromPool(pool);
	}

	/// <summary>
	/// Copies of a resource (e.g. "particles/x"), pooled by its path; the pool is made on first use
	/// and grows as needed.
	/// </summary>
	public GameObject retrieveStandaloneObject(string resourceName)
	{
		ObjectPool pool = null;
		if (!dictPools.TryGetValue(resourceName, out pool))
		{
			GameObject src = Resources.Load(resourceName) as GameObject;
			pool = createObjectPool(resourceName, src, 0);
			pool.autoExpand = true;
		}
		return retrieveFromPool(pool);
	}

	public GameObject retrieveStandaloneObject(string resourceName, Vector3 pos, Quaternion rot)
	{
		GameObject obj = retrieveStandaloneObject(resourceName);
		if (obj != null)
		{
			obj.transform.position = pos;
			obj.transform.rotation = rot;
		}
		return obj;
	}

	/// <summary>
	/// Copies of a prefab, pooled by the prefab itself; the pool is made on first use and grows as
	/// needed.
	/// </summary>
	public GameObject retrieveAutoObject(GameObject prefab)
	{
		if (prefab == null)
		{
			return null;
		}

		ObjectPool pool = null;
		if (!dictAutoPools.TryGetValue(prefab, out pool))
		{
			pool = newPool(prefab.name, prefab, 0);
			pool.autoExpand = true;
			dictAutoPools.Add(prefab, pool);
		}
		return retrieveFromPool(pool);
	}

	/// <summary>
	/// Deactivates the object. A pooled copy goes back under tPoolRoot; any other object keeps its
	/// parent.
	/// </summary>
	public void returnObject(GameObject obj)
	{
		doReturnObject(obj, false);
	}

	/// <summary>
	/// Returns the object after delay seconds; its particle systems stop emitting after
	/// stopEmitDelay seconds, so effects fade out before the copy goes away.
	/// </summary>
	public void returnObject(GameObject obj, float delay, float stopEmitDelay)
	{
		StartCoroutine(returnObjectDelayed(obj, delay, stopEmitDelay, false));
	}

	/// <summary>
	/// As returnObject(obj, delay, stopEmitDelay), but the copy stays under its current parent.
	/// </summary>
	public void returnObjectSaveParent(GameObject obj, float delay, float stopEmitDelay)
	{
		StartCoroutine(returnObjectDelayed(obj, delay, stopEmitDelay, true));
	}

	protected ObjectPool newPool(string poolName, GameObject src, int size)
	{
		ObjectPool pool = new ObjectPool(poolName, src);
		if (src == null)
		{
			Debug.Log("Object pool has no source object: " + poolName);
			return pool;
		}

		for (int i = 0; i < size; i++)
		{
			ObjectPoolEntry entry = addEntry(pool);
			doReturnObject(entry.obj, false);
		}
		return pool;
	}

	protected ObjectPoolEntry addEntry(ObjectPool pool)
	{
		ObjectPoolEntry entry = pool.addObject();

		PoolObject poolObject = entry.obj.GetComponent<PoolObject>();
		if (poolObject == null)
		{
			poolObject = entry.obj.AddComponent<PoolObject>();
		}
		poolObject.pool = pool;
		entry.poolable = poolObject;
		return entry;
	}

	protected GameObject retrieveFromPool(ObjectPool pool)
	{
		ObjectPoolEntry found = null;
		for (int i = pool.list.Count - 1; i >= 0; i--)
		{
			ObjectPoolEntry entry = pool.list[i];
			if (entry.obj == null)
			{
				// destroyed with a scene (e.g. attached to an actor), so it leaves the pool
				pool.list.RemoveAt(i);
				pool.totalSize--;
			}
			else if (!entry.obj.activeSelf)
			{
				found = entry;
			}
		}

		if (found == null)
		{
			if (!pool.autoExpand || pool.objSource == null)
			{
				Debug.Log("Object pool empty: " + pool.poolName);
				return null;
			}
			found = addEntry(pool);
		}

		GameObject obj = found.obj;
		obj.SetActive(true);

		int count = 0;
		dictRetrieveCount.TryGetValue(obj, out count);
		dictRetrieveCount[obj] = count + 1;

		if (setEmissionStopped.Remove(obj))
		{
			setEmission(obj, true);
		}
		return obj;
	}

	protected void doReturnObject(GameObject obj, bool saveParent)
	{
		if (obj == null)
		{
			return;
		}

		obj.SetActive(false);

		PoolObject poolObject = obj.GetComponent<PoolObject>();
		if (poolObject != null && poolObject.pool != null && !saveParent)
		{
			obj.transform.parent = tPoolRoot;
		}
	}

	protected IEnumerator returnObjectDelayed(GameObject obj, float delay, float stopEmitDelay, bool saveParent)
	{
		int count = 0;
		dictRetrieveCount.TryGetValue(obj, out count);

		float timeWaited = 0;
		if (stopEmitDelay > 0 && stopEmitDelay < delay)
		{
			yield return new WaitForSeconds(stopEmitDelay);
			timeWaited = stopEmitDelay;
			if (obj != null && isSameUse(obj, count))
			{
				setEmission(obj, false);
				setEmissionStopped.Add(obj);
			}
		}

		if (delay > timeWaited)
		{
			yield return new WaitForSeconds(delay - timeWaited);
		}

		if (obj != null && isSameUse(obj, count))
		{
			doReturnObject(obj, saveParent);
		}
	}

	protected bool isSameUse(GameObject obj, int count)
	{
		int countNow = 0;
		dictRetrieveCount.TryGetValue(obj, out countNow);
		return countNow == count;
	}

	protected void setEmission(GameObject obj, bool enable)
	{
		foreach (ParticleSystem ps in obj.GetComponentsInChildren<ParticleSystem>())
		{
			ps.enableEmission = enable;
		}
	}
}
