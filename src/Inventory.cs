using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Items carried by an actor, chest or shop, each an ItemInstance with its own quantity, plus gold
/// and the items equipped per slot. The owner saves and loads it through saveData and loadData.
/// </summary>
[System.Serializable]
public class Inventory
{
	/// <summary>
	/// None and NONE are the same value; the files use both spellings. The values are cast to and
	/// from ints by the filter buttons, so the order is part of the GUI setup.
	/// </summary>
	public enum EquipSlot
	{
		None,
		HEAD,
		NECK,
		CHEST,
		BACK,
		HANDS,
		LEGS,
		FEET,
		RING,
		PRIMARY,
		SECONDARY,
		AMMO,
		NONE = None
	}

	public static string PROP_GOLD = "Inv.gold";
	public static string PROP_ITEM_COUNT = "Inv.count";

	protected List<ItemInstance> listItems = new List<ItemInstance>();
	protected Dictionary<EquipSlot, ItemInstance> dictEquipped = new Dictionary<EquipSlot, ItemInstance>();
	protected List<InventoryListener> listeners = new List<InventoryListener>();
	protected int gold;

	public Inventory()
	{
	}

	//--------- Listeners ---------

	public void addListener(InventoryListener listener)
	{
		if (listener != null && !listeners.Contains(listener)) {
			listeners.Add(listener);
		}
	}

	public void removeListener(InventoryListener listener)
	{
		listeners.Remove(listener);
	}

	protected void notifyItemAdded(ItemInstance item)
	{
		foreach (InventoryListener listener in listeners.ToArray()) {
			listener.onItemAdded(item);
		}
	}

	protected void notifyItemRemoved(ItemInstance item)
	{
		foreach (InventoryListener listener in listeners.ToArray()) {
			listener.onItemRemoved(item);
		}
	}

	protected void notifyEquipped(ItemInstance item, EquipSlot slot)
	{
		foreach (InventoryListener listener in listeners.ToArray()) {
			listener.onEquipped(item, slot);
			listener.onEquipmentChanged();
		}
	}

	protected void notifyUnequipped(ItemInstance item)
	{
		foreach (InventoryListener listener in listeners.ToArray()) {
			listener.onUnequipped(item);
			listener.onEquipmentChanged();
		}
	}

	//--------- Items ---------

	/// <summary>
	/// A stackable item joins the first stack of the same definition that has room; otherwise a new
	/// instance is made. Returns the instance that holds the item, or null for a null definition.
	/// </summary>
	public ItemInstance addItemInstance(ItemDef def)
	{
		if (def == null) {
			Debug.LogError("Inventory: cannot add a null item definition");
			return null;
		}

		ItemInstance item = null;
		if (def.isStackable()) {
			foreach (ItemInstance ii in listItems) {
				if (ii.def == def && ii.hasStackSpace()) {
					item = ii;
					break;
				}
			}
		}

		if (item != null) {
			item.addQuantity(1);
		}
		else {
			item = def.createItemInstance();
			listItems.Add(item);
		}

		notifyItemAdded(item);
		return item;
	}

	public void addItemInstances(ItemDef def, int quantity)
	{
		for (int i = 0; i < quantity; i++) {
			addItemInstance(def);
		}
	}

	/// <summary>
	/// Removes the whole instance with its quantity, unequipping it first.
	/// </summary>
	public void removeItemInstance(ItemInstance item)
	{
		if (item == null || !listItems.Contains(item)) {
			return;
		}

		unequipItem(item);
		listItems.Remove(item);
		notifyItemRemoved(item);
	}

	/// <summary>
	/// Uses up one unit; the instance goes once its quantity reaches zero. A null item is ignored.
	/// </summary>
	public void consumeItemInstance(ItemInstance item)
	{
		if (item == null || !listItems.Contains(item)) {
			return;
		}

		item.addQuantity(-1);
		if (item.currentQuantity <= 0) {
			removeItemInstance(item);
		}
		else {
			notifyItemRemoved(item);
		}
	}

	/// <summary>
	/// Removes every instance of the item id.
	/// </summary>
	public void clearItemId(string itemId)
	{
		foreach (ItemInstance item in listItems.ToArray()) {
			if (item.def.id == itemId) {
				removeItemInstance(item);
			}
		}
	}

	/// <summary>
	/// Empties the inventory: items, equipment and gold.
	/// </summary>
	public void clear()
	{
		foreach (ItemInstance item in listItems.ToArray()) {
			removeItemInstance(item);
		}
		gold = 0;
	}

	public ItemInstance findItembyId(string itemId)
	{
		foreach (ItemInstance item in listItems) {
			if (item.def.id == itemId) {
				return item;
			}
		}
		return null;
	}

	public bool contains(ItemInstance item)
	{
		return listItems.Contains(item);
	}

	/// <summary>
	/// A new list each call, so callers may sort it or remove items while walking it.
	/// </summary>
	public List<ItemInstance> getAllItems()
	{
		return new List<ItemInstance>(listItems);
	}

	public List<ItemInstance> getItemsByCategory(ItemDef.ItemCategory category)
	{
		List<ItemInstance> result = new List<ItemInstance>();
		foreach (ItemInstance item in listItems) {
			if (isInCategory(item, category)) {
				result.Add(item);
			}
		}
		return result;
	}

	public List<ItemInstance> getItemsBySlot(EquipSlot slot)
	{
		List<ItemInstance> result = new List<ItemInstance>();
		foreach (ItemInstance item in listItems) {
			if (item.def.slot == slot) {
				result.Add(item);
			}
		}
		return result;
	}

	public List<ItemInstance> getUnequippedItems()
	{
		List<ItemInstance> result = new List<ItemInstance>();
		foreach (ItemInstance item in listItems) {
			if (!isEquipped(item)) {
				result.Add(item);
			}
		}
		return result;
	}

	public List<ItemInstance> getUnequippedItemsByCategory(ItemDef.ItemCategory category)
	{
		List<ItemInstance> result = new List<ItemInstance>();
		foreach (ItemInstance item in listItems) {
			if (!isEquipped(item) && isInCategory(item, category)) {
				result.Add(item);
			}
		}
		return result;
	}

	protected bool isInCategory(ItemInstance item, ItemDef.ItemCategory category)
	{
		if (category == ItemDef.ItemCategory.EQUIPPED_ALL) {
			return isEquipped(item);
		}
		else if (category == ItemDef.ItemCategory.EQUIPPED_WEAPONS) {
			return isEquipped(item) && item.def.isWeapon();
		}
		return item.def.getCategory() == category;
	}

	/// <summary>
	/// Units of the item id held, summed over its stacks.
	/// </summary>
	public int getTotalQuantity(string itemId)
	{
		int total = 0;
		foreach (ItemInstance item in listItems) {
			if (item.def.id == itemId) {
				total += item.currentQuantity;
			}
		}
		return total;
	}

	public int getItemCount(string itemId)
	{
		return getTotalQuantity(itemId);
	}

	public int getItemCount()
	{
		return listItems.Count;
	}

	public float getTotalWeight()
	{
		float weight = 0;
		foreach (ItemInstance item in listItems) {
			weight += item.def.weight * item.currentQuantity;
		}
		return weight;
	}

	/// <summary>
	/// Sum of the power of the equipped armour pieces.
	/// </summary>
	public int getTotalArmor()
	{
		float armor = 0;
		foreach (ItemInstance item in dictEquipped.Values) {
			if (item.def.isArmor()) {
				armor += item.def.power;
			}
		}
		return (int)armor;
	}

	public bool hasRangedWeapon()
	{
		foreach (ItemInstance item in listItems) {
			if (item.def.isRangedWeapon()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Loot is empty when no gold is left and no item can be shown in the loot list (items without
	/// an icon cannot be taken, so they do not count).
	/// </summary>
	public bool isLootEmpty()
	{
		if (gold > 0) {
			return false;
		}
		foreach (ItemInstance item in listItems) {
			if (item.hasGuiPrefab()) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Moves every item (unequipped first) and all gold into another inventory.
	/// </summary>
	public void moveAllTo(Inventory target)
	{
		if (target == null || target == this) {
			return;
		}
		foreach (ItemInstance item in listItems.ToArray()) {
			for (int i = 0; i < item.currentQuantity; i++) {
				ItemInstance itemNew = target.addItemInstance(item.def);
				itemNew.cloneEnchantments(item);
				itemNew.isStolen = item.isStolen;
			}
			removeItemInstance(item);
		}
		target.modifyGold(gold);
		gold = 0;
	}

	//--------- Equipment ---------

	public static bool isTwoHanded(ItemDef def)
	{
		return def.twoHanded || def.type == ItemDef.ItemType.TWO_HANDED_BLADE || def.isRangedWeapon();
	}

	/// <summary>
	/// Equips the item in the slot, freeing the slot first. A two-handed item in the primary slot
	/// frees the secondary one, and an item for the secondary slot frees a two-handed primary. An
	/// item not yet held is added.
	/// </summary>
	public void equip(ItemInstance item, EquipSlot slot)
	{
		if (item == null || slot == EquipSlot.None) {
			return;
		}

		if (!listItems.Contains(item)) {
			listItems.Add(item);
			notifyItemAdded(item);
		}

		if (isEquipped(item)) {
			unequipItem(item);
		}

		unequip(slot);
		if (slot == EquipSlot.PRIMARY && isTwoHanded(item.def)) {
			unequip(EquipSlot.SECONDARY);
		}
		else if (slot == EquipSlot.SECONDARY) {
			ItemInstance primary = getEquippedItem(EquipSlot.PRIMARY);
			if (primary != null && isTwoHanded(primary.def)) {
				unequip(EquipSlot.PRIMARY);
			}
		}

		dictEquipped[slot] = item;
		notifyEquipped(item, slot);
	}

	public void equip(ItemInstance item)
	{
		equip(item, item.def.slot);
	}

	public void unequip(EquipSlot slot)
	{
		ItemInstance item;
		if (dictEquipped.TryGetValue(slot, out item)) {
			dictEquipped.Remove(slot);
			notifyUnequipped(item);
		}
	}

	public void unequipItem(ItemInstance item)
	{
		foreach (KeyValuePair<EquipSlot, ItemInstance> kvp in dictEquipped) {
			if (kvp.Value == item) {
				unequip(kvp.Key);
				return;
			}
		}
	}

	public void unequipAll()
	{
		foreach (EquipSlot slot in new List<EquipSlot>(dictEquipped.Keys)) {
			unequip(slot);
		}
	}

	public bool isEquipped(ItemInstance item)
	{
		return dictEquipped.ContainsValue(item);
	}

	public ItemInstance getEquippedItem(EquipSlot slot)
	{
		ItemInstance item;
		if (dictEquipped.TryGetValue(slot, out item)) {
			return item;
		}
		return null;
	}

	public EquipSlot getEquippedSlot(ItemInstance item)
	{
		foreach (KeyValuePair<EquipSlot, ItemInstance> kvp in dictEquipped) {
			if (kvp.Value == item) {
				return kvp.Key;
			}
		}
		return EquipSlot.None;
	}

	public List<ItemInstance> getEquippedItems()
	{
		return new List<ItemInstance>(dictEquipped.Values);
	}

	//--------- Gold ---------

	public int getGold()
	{
		return gold;
	}

	public void setGold(int amount)
	{
		gold = Mathf.Max(0, amount);
	}

	/// <summary>
	/// Adds a positive or negative amount; gold never drops below zero.
	/// </summary>
	public void modifyGold(int amount)
	{
		setGold(gold + amount);
	}

	public bool hasGold(int amount)
	{
		return gold >= amount;
	}

	/// <summary>
	/// Pays the amount if it is there; returns false and pays nothing otherwise.
	/// </summary>
	public bool consumeGold(int amount)
	{
		if (!hasGold(amount)) {
			return false;
		}
		gold -= amount;
		return true;
	}

	// ********  SAVE/LOAD DATA ********

	/// <summary>
	/// Keys look like "Inv.2.id"; indices are positions in the item list.
	/// </summary>
	protected string getDataId(int index, string suffix)
	{
		return "Inv." + index + "." + suffix;
	}

	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_GOLD, gold);
		dt.setInt(PROP_ITEM_COUNT, listItems.Count);
		int index = 0;
		foreach (ItemInstance item in listItems) {
			dt.setString(getDataId(index, "id"), item.def.id);
			dt.setInt(getDataId(index, "qty"), item.currentQuantity);
			dt.setBool(getDataId(index, "stolen"), item.isStolen);
			dt.setString(getDataId(index, "slot"), isEquipped(item) ? getEquippedSlot(item).ToString() : string.Empty);
			dt.setString(getDataId(index, "rune"), item.runeDef != null ? item.runeDef.id : string.Empty);
			if (item.enchantment != null) {
				dt.setString(getDataId(index, "enchant"), item.enchantment.enchantName);
				dt.setString(getDataId(index, "enchantTalent"), item.enchantment.talentId);
				dt.setInt(getDataId(index, "enchantLevel"), item.enchantment.talentLevel);
				dt.setInt(getDataId(index, "enchantExpire"), item.enchantment.gameTickExpire);
			}
			else {
				dt.setString(getDataId(index, "enchant"), string.Empty);
			}
			index++;
		}
	}

	/// <summary>
	/// Replaces the contents with the saved ones; ids no longer defined are skipped. Listeners hear
	/// only that the equipment changed.
	/// </summary>
	public void loadData(DataTable dt)
	{
		listItems.Clear();
		dictEquipped.Clear();
		gold = dt.getInt(PROP_GOLD, 0);

		int count = dt.getInt(PROP_ITEM_COUNT, 0);
		for (int i = 0; i < count; i++) {
			string id = dt.getString(getDataId(i, "id"), null);
			ItemDef def = Util.isValid(id) ? ItemDefMgr.getItemDef(id) : null;
			if (def == null) {
				continue;
			}

			ItemInstance item = def.createItemInstance();
			item.setQuantity(dt.getInt(getDataId(i, "qty"), 1));
			item.isStolen = dt.getBool(getDataId(i, "stolen"), false);

			string runeId = dt.getString(getDataId(i, "rune"), null);
			if (Util.isValid(runeId)) {
				item.runeDef = ItemDefMgr.getItemDef(runeId);
			}

			string enchantName = dt.getString(getDataId(i, "enchant"), null);
			if (Util.isValid(enchantName)) {
				ItemEnchantment enchant = new ItemEnchantment();
				enchant.enchantName = enchantName;
				enchant.talentId = dt.getString(getDataId(i, "enchantTalent"), null);
				enchant.talentLevel = dt.getInt(getDataId(i, "enchantLevel"), 0);
				enchant.gameTickExpire = dt.getInt(getDataId(i, "enchantExpire"), 0);
				item.setEnchantment(enchant);
			}

			listItems.Add(item);

			string slotName = dt.getString(getDataId(i, "slot"), null);
			if (Util.isValid(slotName)) {
				EquipSlot slot = (EquipSlot)System.Enum.Parse(typeof(EquipSlot), slotName);
				if (slot != EquipSlot.None) {
					dictEquipped[slot] = item;
				}
			}
		}

		foreach (InventoryListener listener in listeners.ToArray()) {
			listener.onEquipmentChanged();
		}
	}
}
