/*
 * In select mode, reports the slot to the inventory GUI; otherwise filters that inventory to the
 * slot, hides item info, refreshes it and selects the first entry.
 */
using UnityEngine;

public class BtnSlotFilter : SimpleEventHandler { 
	public Inventory.EquipSlot slot;
	public bool slotSelectMode;
	public GuiInventory guiInventoryToFilter;
	
	// *** SimpleEventHandler methods ***
	public override void onEvent(SimpleGUIElement elem) { 
		if( slotSelectMode == true) { 
			guiInventoryToFilter.onSlotSelected(slot);
			return;			
		}
		
		// The slot's enum value is used as the filter category number.
		guiInventoryToFilter.setFilterCategory( (int)slot, true);
		guiInventoryToFilter.hideItemInfo();
		guiInventoryToFilter.refreshContents();
		ItemInstance itemEquipped = PlayerInterface.instance.currentActor.inventory.getEquippedItem(slot);
		SimpleGUIContainer containerInventory = guiInventoryToFilter.GetComponent<SimpleGUIContainer>();
		containerInventory.setSelection(0);
	}
}
