using UnityEngine;

/// <summary>
/// Refreshes the assigned inventory, which must be set.
/// </summary>
public class BtnRefreshInventory : SimpleEventHandler {

    //specify which inventory to refresh (for when multiple inventories exist
    public GuiInventory inventoryToRefresh;

	void Awake() {
	}

    public override void onEvent(SimpleGUIElement elem) {
        inventoryToRefresh.refreshContents();
    }

}
