using UnityEngine;

/// <summary>
/// Set on an ObjectPool or ObjectPoolTemp to prepare each copy the pool creates.
/// </summary>
public interface ObjectPoolEntryInitializer
{
	void initPoolObject(GameObject obj);
}
