/// <summary>
/// Told by an Inventory when items come and go and when its equipment changes.
/// </summary>
public interface InventoryListener
{
	void onItemAdded(ItemInstance itemInstance);
	void onItemRemoved(ItemInstance itemInstance);
	void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot);
	void onUnequipped(ItemInstance itemInstance);
	void onEquipmentChanged();
}
