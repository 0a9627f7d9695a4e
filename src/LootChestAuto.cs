using UnityEngine;

/// <summary>
/// A chest filled from its loot definition with a fresh roll each time its level loads; nothing of
/// it is saved. Activating it opens the loot screen on what is left in it.
/// </summary>
public class LootChestAuto : MonoBehaviour
{
	public string lootId;
	public string title;

	public Inventory inventory = new Inventory();

	protected bool isFilled;

	public void fill()
	{
		if (isFilled) {
			return;
		}
		isFilled = true;

		LootDef lootDef = LootDefMgr.getLootDef(lootId);
		if (lootDef != null) {
			lootDef.fillInventory(inventory);
		}
	}

	public void onActivate()
	{
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}
		fill();
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
		LootChest.openLootGui(inventory, Util.isValid(title) ? title : gameObject.name, null, false);
	}
}
