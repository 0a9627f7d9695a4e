using UnityEngine;

/// <summary>
/// The pooled loot bag left by a dead actor. It shows the actor's inventory in the loot screen when
/// activated and goes back to the pool once that inventory's loot is empty.
/// </summary>
public class LootContainer : MonoBehaviour
{
	protected Inventory inventory;

	public void setInventory(Inventory inv)
	{
		inventory = inv;
		CancelInvoke("checkEmpty");
		InvokeRepeating("checkEmpty", 1f, 1f);
	}

	public Inventory getInventory()
	{
		return inventory;
	}

	/// <summary>
	/// The container's name is set to the actor's name by the caller, so it serves as the title.
	/// </summary>
	public void onActivate()
	{
		if (inventory == null) {
			return;
		}
		LootChest.openLootGui(inventory, gameObject.name, null, false);
	}

	protected void checkEmpty()
	{
		if (inventory == null || inventory.isLootEmpty()) {
			CancelInvoke("checkEmpty");
			inventory = null;
			ObjectPoolMgr.instance.returnObject(gameObject);
		}
	}
}
