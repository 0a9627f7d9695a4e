using UnityEngine;

/// <summary>
/// The player's own inventory panel: the current actor's items, equipped ones first and checked,
/// with his gold, weight and armour.
/// </summary>
public class GuiInventoryPlayer : GuiInventory
{
	public SimpleGUIElement btnLink;
	public SimpleGUIElement btnRead;

	protected string linkItemId;

	public override void preShowContents(SimpleGUIContainer container)
	{
		setInventory(PlayerInterface.instance.currentActor.inventory);
		base.preShowContents(container);
	}

	public override void onRefreshContents()
	{
		refreshEquipStatus();
		refreshPlayerArmor();
	}

	protected override void onSelect()
	{
		actionContainer.clearChildren(true, SimpleGUI.instance.transform);
		if(currentSelection == null)
		{
			hideItemInfo();
			return;
		}

		// Equippable and usable items can be linked to the action wheel; books can be read.
		ItemInstance item = (ItemInstance)currentSelection.getDataObject();
		showItemInfo(item);
		if(item.def.slot != Inventory.EquipSlot.None || item.def.hasTalentActivation())
		{
			actionContainer.addChildElement(btnLink);
		}
		if(item.def.type == ItemDef.ItemType.BOOK)
		{
			actionContainer.addChildElement(btnRead);
		}
		actionContainer.show(false);
		actionContainer.layout();
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if(elem.elemData1 == "Link")
		{
			// Wait for the player to pick a wheel slot; the item is bound in onReleaseActionWheel.
			linkItemId = ((ItemInstance)currentSelection.getDataObject()).def.id;
			PlayerInterface.instance.actionWheel.releaseHandler = onReleaseActionWheel;
			PlayerInterface.instance.actionWheel.show(false);
		}
		else if(elem.elemData1 == "Read")
		{
			// A book's data is the id of the journal entry it holds.
			GuiReadPanel.instance.setJournalEntryId(((ItemInstance)currentSelection.getDataObject()).def.data);
			SimpleGUI.instance.showOnlyElementsWithTag("GuiRead");
		}
	}

	public void onReleaseActionWheel(SimpleGUIElement elem)
	{
		PlayerInterface.instance.actionWheel.configureElement(elem, PlayerInterface.PlayerCommand.Item, linkItemId);
		PlayerInterface.instance.actionWheel.releaseHandler = null;
		PlayerInterface.instance.actionWheel.hide(false);
	}
}
