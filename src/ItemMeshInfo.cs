using UnityEngine;

/// <summary>
/// One model object created for an equipped item: the prefab it came from and where on the actor's
/// GameModel it hangs.
/// </summary>
public class ItemMeshInfo
{
	public string prefabName;
	public GameObject obj;
	public GameModel.MountPointID mountPoint;
	public ItemModel itemModel;

	public ItemMeshInfo(string prefabName, GameObject obj, GameModel.MountPointID mountPoint)
	{
		this.prefabName = prefabName;
		this.obj = obj;
		this.mountPoint = mountPoint;
		if (obj != null)
		{
			itemModel = obj.GetComponent<ItemModel>();
		}
	}

	public void destroy()
	{
		if (obj != null)
		{
			Object.Destroy(obj);
		}
		obj = null;
		itemModel = null;
	}
}
