using UnityEngine;

/// <summary>
/// Marks a copy made by ObjectPoolMgr and names the pool it goes back to.
/// </summary>
public class PoolObject : MonoBehaviour
{
	public ObjectPool pool;
}
