/// <summary>
/// Sets the inventory's category filter from the button's integer value, calls hideItemInfo, and
/// then refreshes the inventory contents.
/// </summary>
public class BtnInventoryFilter : SimpleEventHandler
{
	public GuiInventory guiInventoryToFilter;

	public override void onEvent(SimpleGUIElement elem)
	{
		guiInventoryToFilter.setFilterCategory(elem.elemInt);
		guiInventoryToFilter.hideItemInfo();
		guiInventoryToFilter.refreshContents();
	}
}
