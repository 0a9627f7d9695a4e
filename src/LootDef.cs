using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A loot table: entries of item ids, each with a percent chance and a quantity, and a gold range.
/// </summary>
public class LootDef : DataDef
{
	public string id;
	public int minGold;
	public int maxGold;

	public List<LootItemDef> listLootItems = new List<LootItemDef>();

	public LootDef()
	{
	}

	public LootDef(string id, int minGold, int maxGold)
	{
		this.id = id;
		this.minGold = minGold;
		this.maxGold = maxGold;
	}

	public void addLootItemDef(LootItemDef lootItemDef)
	{
		listLootItems.Add(lootItemDef);
	}

	/// <summary>
	/// Rolls every entry against its percent chance; an entry that hits gives one of its item ids,
	/// picked at random, between 1 and its quantity times. The result holds one id per unit.
	/// </summary>
	public List<string> generateLootItemDefs()
	{
		List<string> result = new List<string>();
		foreach (LootItemDef lootItem in listLootItems) {
			if (lootItem.itemDefIds.Count == 0) {
				continue;
			}
			if (Random.Range(0, 100) >= lootItem.percentChance) {
				continue;
			}

			string itemId = lootItem.itemDefIds[Random.Range(0, lootItem.itemDefIds.Count)];
			int quantity = Random.Range(1, Mathf.Max(1, lootItem.quantity) + 1);
			for (int i = 0; i < quantity; i++) {
				result.Add(itemId);
			}
		}
		return result;
	}

	/// <summary>
	/// Gold between minGold and maxGold, both included.
	/// </summary>
	public int generateGold()
	{
		if (maxGold <= minGold) {
			return Mathf.Max(0, minGold);
		}
		return Random.Range(minGold, maxGold + 1);
	}

	/// <summary>
	/// Fills an inventory with a fresh roll of this table's items and gold.
	/// </summary>
	public void fillInventory(Inventory inventory)
	{
		foreach (string itemId in generateLootItemDefs()) {
			ItemDef def = ItemDefMgr.getItemDef(itemId);
			if (def != null) {
				inventory.addItemInstance(def);
			}
		}
		inventory.modifyGold(generateGold());
	}
}
