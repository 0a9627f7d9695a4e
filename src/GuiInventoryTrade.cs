/*
 * Runs the trade screen between the player and one merchant. initTrade must run first: it binds
 * the merchant's inventory as inventoryToDisplay, which refreshContentsMerchant lists in
 * myContainer, while refreshContentsBackpack lists the current actor's unequipped items in
 * containerBackpack. Both lists report to selectionChanged, which keeps a single selection and
 * sets isSelectionBackpack. That flag picks the price factor, the Buy or Sell button and which
 * commands onEvent accepts. Buying and selling each go through a confirm dialog, whose confirm
 * command moves the gold and items and then rebuilds both lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The merchant's trade screen: the merchant's goods (myContainer) and the player's unequipped
/// backpack items (containerBackpack). Buying costs GOLD_FACTOR_BUY of an item's value and pays
/// the merchant; selling pays GOLD_FACTOR_SELL of it, as far as the merchant's gold goes. At most
/// one list holds a selection, and isSelectionBackpack records which.
/// </summary>
public class GuiInventoryTrade : GuiInventory
{
	/// <summary>
	/// Set in Awake, so the most recently woken trade screen is the one reached through this field.
	/// </summary>
	public static GuiInventoryTrade instanceTrade;

	public SimpleText txtTitle;
	public SimpleGUIContainer containerBackpack;
	public SimpleGUIElement btnBuy;
	public SimpleGUIElement btnSell;
	public AudioClip clipCoins;

	/// <summary>
	/// Set by CMD_TRADE_DONE and cleared only by the next initTrade.
	/// </summary>
	public bool isDone;

	protected GameActorNpc actorNpc;
	protected bool isSelectionBackpack;

	void Awake()
	{
		instanceTrade = this;
	}

	public override void onInit()
	{
		// The backpack list reports here too; selectionChanged tells the lists apart.
		if (containerBackpack != null)
			containerBackpack.setContainerListener(this);

		// The Buy and Sell buttons move into the action container, so they report here directly.
		setButtonHandler(btnBuy);
		setButtonHandler(btnSell);
	}

	/// <summary>
	/// A handler already set on the button is left alone; only buttons without one are pointed at
	/// this object.
	/// </summary>
	protected void setButtonHandler(SimpleGUIElement elem)
	{
		SimplePushButton btn = elem as SimplePushButton;
		if (btn != null && btn.objHandler == null)
			btn.setObjectHandler(gameObject);
	}

	/// <summary>
	/// Must run before the screen is shown: the merchant's inventory is the one displayed.
	/// </summary>
	public void initTrade(GameActorNpc actorNpc)
	{
		this.actorNpc = actorNpc;
		isDone = false;
		currentSelection = null;
		isSelectionBackpack = false;
		setInventory(actorNpc.inventory);

		if (txtTitle != null)
			txtTitle.setText(actorNpc.name);
	}

	/// <summary>
	/// Used for the price shown in the info panel, so a backpack item shows what it sells for and a
	/// merchant item what it costs.
	/// </summary>
	public override float getGoldFactor()
	{
		if (isSelectionBackpack)
			return GOLD_FACTOR_SELL;
		return GOLD_FACTOR_BUY;
	}

	public int getBuyPrice(ItemInstance item)
	{
		return item.getGoldValue(GOLD_FACTOR_BUY);
	}

	public int getSellPrice(ItemInstance item)
	{
		return item.getGoldValue(GOLD_FACTOR_SELL);
	}

	public override void selectionChanged(SimpleGUIContainer container)
	{
		SimpleGUIElement nextSelection = container.getSelection();

		if (nextSelection != null)
		{
			// Selecting in one list clears the other, so buy and sell never both apply.
			isSelectionBackpack = (container == containerBackpack);
			// Only the newly chosen list keeps a selection, because the other list is cleared
			// before currentSelection is replaced.
			if (isSelectionBackpack) myContainer.clearSelection();
			else if (containerBackpack != null) containerBackpack.clearSelection();
			currentSelection = nextSelection;
		}
		else if (currentSelection != null && currentSelection.getParent() == container)
		{
			currentSelection = null;
		}

		// An open confirm dialog belongs to the previous selection, so it is closed before the new
		// one is shown.
		if (GuiConfirmDialog.instance != null && GuiConfirmDialog.instance.isDialogEnabled())
		{
			GuiConfirmDialog.instance.hide();
		}

		onSelect();
	}

	protected override void onSelect()
	{
		if (currentSelection == null)
		{
			hideItemInfo();
			return;
		}

		ItemInstance item = (ItemInstance)currentSelection.getDataObject();
		if (item == null)
		{
			hideItemInfo();
			return;
		}

		showItemSummary(item);
	}

	/// <summary>
	/// Item info at the price of the list it is in, and the Buy or Sell button under it.
	/// </summary>
	public void showItemSummary(ItemInstance item)
	{
		if (actionContainer != null)
		{
			actionContainer.clearChildren(true, SimpleGUI.instance.transform);
			showItemInfo(item);
		}
		else
		{
			ItemInfoPanel.instance.showItemInfo(item, getGoldFactor());
		}
		playSelectSound();

		// With no button set for this list, the item info is still shown but no trade action is
		// offered.
		SimpleGUIElement btn = isSelectionBackpack ? btnSell : btnBuy;
		if (btn == null) return;

		if (isSelectionBackpack)
		{
			btn.elemData1 = DialogOption.CMD_SELL;
			btn.setLabelText("Sell: " + getSellPrice(item) + " gold");
		}
		else
		{
			btn.elemData1 = DialogOption.CMD_BUY;
			btn.setLabelText("Buy: " + getBuyPrice(item) + " gold");
		}

		if (actionContainer != null)
		{
			actionContainer.addChildElement(btn);
			actionContainer.show(false);
			actionContainer.layout();
			// Keeps the container's left edge and moves it down to the bottom of the info panel's
			// lowest element, so the button sits under the item text.
			actionContainer.setPositionScreenAbsolute(new Vector2(actionContainer.r.left, ItemInfoPanel.instance.getBottomElement().r.bottom));
		}
		else
		{
			btn.show(false);
		}
	}

	public override void hideItemInfo()
	{
		base.hideItemInfo();
		if (btnBuy != null) btnBuy.hide(true);
		if (btnSell != null) btnSell.hide(true);
	}

	protected ItemInstance getSelectedItem()
	{
		if (currentSelection == null) return null;
		return (ItemInstance)currentSelection.getDataObject();
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		Inventory playerInventory = PlayerInterface.instance.currentActor.inventory;

		if (elem.elemData1 == DialogOption.CMD_BUY)
		{
			ItemInstance item = getSelectedItem();
			// Buy applies only to a merchant item; a backpack selection is ignored here.
			if (item == null || isSelectionBackpack) return;

			int price = getBuyPrice(item);
			// Gold is checked here and again on confirm.
			if (playerInventory.hasGold(price))
			{
				GuiConfirmDialog.instance.showConfirmDialog(this, false, "Buy " + item.def.name + " for " + price + " gold?", item, DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL, 1f);
			}
			else
			{
				MyGameMgr.getInstance().showMessage("You do not have enough gold.");
			}
		}
		else if (elem.elemData1 == DialogOption.CMD_BUY_CONFIRM)
		{
			// The confirm dialog hands back the item it was raised for; the current selection is
			// only a fallback.
			ItemInstance item = (ItemInstance)elem.getDataObject();
			if (item == null) item = getSelectedItem();
			if (item == null) return;

			// Gold is checked again because it may have changed while the dialog was open. For
			// example, with a price of 120 and 150 gold held, the player ends with 30 and the
			// merchant gains the full 120.
			int price = getBuyPrice(item);
			if (!playerInventory.hasGold(price))
			{
				MyGameMgr.getInstance().showMessage("You do not have enough gold.");
				return;
			}

			playerInventory.consumeGold(price);
			inventoryToDisplay.modifyGold(price);
			moveItem(item, inventoryToDisplay, playerInventory);
			playCoinsSound();
			MyGameMgr.getInstance().showMessage("You bought: " + item.def.name);

			currentSelection = null;
			refreshContents();
		}
		else if (elem.elemData1 == DialogOption.CMD_SELL)
		{
			ItemInstance item = getSelectedItem();
			if (item == null || !isSelectionBackpack) return;

			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Sell " + item.def.name + " for " + getSellPrice(item) + " gold?", item, DialogOption.CMD_SELL_CONFIRM, DialogOption.CMD_TRADE_CANCEL, 1f);
		}
		else if (elem.elemData1 == DialogOption.CMD_SELL_CONFIRM)
		{
			ItemInstance item = (ItemInstance)elem.getDataObject();
			if (item == null) item = getSelectedItem();
			// Equipped items are not listed in the backpack, and this guard also refuses them if
			// one reaches the confirm.
			if (item == null || playerInventory.isEquipped(item)) return;

			int price = getSellPrice(item);
			// The player gets the full price, but the merchant loses at most what he holds. For
			// example, with a price of 50 and a merchant holding 30, the player gains 50 and the
			// merchant drops to 0.
			playerInventory.modifyGold(price);
			inventoryToDisplay.modifyGold(-Mathf.Min(price, inventoryToDisplay.getGold()));
			moveItem(item, playerInventory, inventoryToDisplay);
			playCoinsSound();
			MyGameMgr.getInstance().showMessage("You sold: " + item.def.name);

			currentSelection = null;
			refreshContents();
		}
		else if (elem.elemData1 == DialogOption.CMD_TRADE_CANCEL)
		{
			// Cancelling rebuilds the summary and button for the selection that is still current.
			onSelect();
		}
		else if (elem.elemData1 == DialogOption.CMD_TRADE_DONE)
		{
			isDone = true;
			hideItemInfo();
		}
	}

	protected void playCoinsSound()
	{
		if (clipCoins != null)
			SoundPoolMgr.instance.playClip(gameObject, clipCoins);
	}

	public override void preShowContents(SimpleGUIContainer container)
	{
		// The backpack list also reports here; only showing the merchant list resets the filter to
		// all items and rebuilds both lists.
		if (container != myContainer) return;

		configFilterTarget();
		setFilterCategory(-1);
		refreshContents();
	}

	public override void preHideContents(SimpleGUIContainer container)
	{
		// Hiding the backpack list leaves the selection and the info panel as they are.
		if (container != myContainer) return;

		if (currentSelection != null)
		{
			currentSelection.stopAnimation();
			currentSelection = null;
		}
		if (ItemInfoPanel.instance != null) ItemInfoPanel.instance.clear();
	}

	public override void refreshContents()
	{
		refreshContentsMerchant();
		refreshContentsBackpack();
		onRefreshContents();
	}

	protected void refreshContentsMerchant()
	{
		// Also resets the gold and weight labels, since a trade changes both.
		myContainer.clearSelection();
		refreshGold();
		refreshPlayerWeight();
		reset();

		List<ItemInstance> items = getFilteredItems(inventoryToDisplay.getAllItems(), inventoryToDisplay);
		Util.InsertionSort<ItemInstance>(items, GuiInventory.CompareItems);

		int ctr = 0;
		foreach (ItemInstance item in items)
		{
			// The merchant does not sell what he wears.
			if (inventoryToDisplay.isEquipped(item)) continue;
			if (!item.hasGuiPrefab()) continue;

			SimpleQuad quadElem = getNextQuad();
			updateItemLabel(quadElem);
			quadElem.show(true);
			quadElem.containerOrder = ctr;
			quadElem.useAutoLayout = true;
			quadElem.stopAnimation();
			setItemInfo(quadElem, item);
			ctr++;
		}

		myContainer.layout();
	}

	protected void refreshContentsBackpack()
	{
		if (containerBackpack == null) return;

		// Every pooled quad is passed through clearSimpleButton before the pool is reset and
		// handed out again.
		containerBackpack.clearSelection();
		foreach (ObjectPoolEntry entry in containerBackpack.getGuiObjectPool())
		{
			SimpleQuad quad = entry.obj.GetComponent<SimpleQuad>();
			if (quad != null) clearSimpleButton(quad);
		}
		containerBackpack.resetGuiPool();

		Inventory playerInventory = PlayerInterface.instance.currentActor.inventory;
		// Only unequipped items are offered for sale.
		List<ItemInstance> items = getFilteredItems(playerInventory.getUnequippedItems(), playerInventory);
		Util.InsertionSort<ItemInstance>(items, GuiInventory.CompareItems);

		int ctr = 0;
		foreach (ItemInstance item in items)
		{
			if (!item.hasGuiPrefab()) continue;

			SimpleQuad quadElem = (SimpleQuad)containerBackpack.getGuiPoolElement();
			updateItemLabel(quadElem);
			quadElem.show(true);
			quadElem.containerOrder = ctr;
			quadElem.useAutoLayout = true;
			quadElem.stopAnimation();
			setItemInfo(quadElem, item);
			ctr++;
		}

		containerBackpack.layout();
	}

	/// <summary>
	/// Items matching the current filter: all when below zero, else an equip slot or a category.
	/// </summary>
	protected List<ItemInstance> getFilteredItems(List<ItemInstance> items, Inventory inv)
	{
		// The filter value is cast to an equip slot or a category depending on filterIsSlot. For
		// example, 9 with filterIsSlot set selects EquipSlot.PRIMARY.
		if (filterCategory < 0) return new List<ItemInstance>(items);

		List<ItemInstance> ret = new List<ItemInstance>();
		foreach (ItemInstance item in items)
		{
			if (filterIsSlot)
			{
				if (item.def.slot == (Inventory.EquipSlot)filterCategory) ret.Add(item);
			}
			else if (item.def.getCategory() == (ItemDef.ItemCategory)filterCategory)
			{
				ret.Add(item);
			}
		}
		return ret;
	}

	/// <summary>
	/// One instance per unit of quantity, each keeping the enchantments.
	/// </summary>
	protected void moveItem(ItemInstance item, Inventory from, Inventory to)
	{
		// Copies one unit at a time, so a stack of three adds three times to the target, where
		// stackable units may join an existing stack. The source instance is then removed whole.
		for (int i = 0; i < item.currentQuantity; i++)
		{
			ItemInstance itemNew = to.addItemInstance(item.def);
			itemNew.cloneEnchantments(item);
		}
		from.removeItemInstance(item);
	}
}
