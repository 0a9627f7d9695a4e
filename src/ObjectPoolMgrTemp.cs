using UnityEngine;

/// <summary>
/// Holder of the temporary pools (ObjectPoolTemp): returned copies wait inactive under tPoolRoot
/// until clearAll, which GameLoader calls before each level loads.
/// </summary>
public class ObjectPoolMgrTemp : MonoBehaviour
{
	public static ObjectPoolMgrTemp instance;

	public Transform tPoolRoot;

	void Awake()
	{
		instance = this;
		createPoolRoot();
	}

	public void returnObject(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}

		obj.SetActive(false);
		obj.transform.parent = tPoolRoot;
	}

	/// <summary>
	/// Destroys every copy waiting under tPoolRoot and starts a fresh root.
	/// </summary>
	public void clearAll()
	{
		if (tPoolRoot != null)
		{
			Destroy(tPoolRoot.gameObject);
		}
		createPoolRoot();
	}

	protected void createPoolRoot()
	{
		GameObject objRoot = new GameObject("ObjectPoolTempRoot");
		tPoolRoot = objRoot.transform;
		// under this manager, so the root lives as long as the manager does
		tPoolRoot.parent = transform;
	}
}
