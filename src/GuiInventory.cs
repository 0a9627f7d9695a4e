/*
 * Base inventory view that fills a SimpleGUIContainer with pooled quads, one per item of
 * inventoryToDisplay that has a GUI prefab. Showing resets the filter to all items and calls
 * refreshContents. That clears the pool, refreshes gold and weight, and takes items by category or
 * slot. It sorts the current actor's own inventory with equipped items first, then lays out.
 * Selection changes animate the new element, restore the old element's label and close any open
 * confirm dialog. Subclasses add behaviour through virtual hooks such as onInit, onSelect,
 * onSetFilterCategory, onRefreshContents, getGoldFactor and getGoldToShow.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EquipModelViewOffset
{
	public SimpleGUI.ScreenAspect	aspect;
	public Vector3					offset;
}

public class GuiInventory : SimpleEventHandler, ContainerListener 
{
	public 	UnityEngine.Texture			texUnchecked;
	public 	UnityEngine.Texture			texCheckmark;

	public	AudioClip					clipSelect;
	
	public 	SimpleGUIContainer			filterContainer;
	public 	SimpleGUIContainer			actionContainer;
	
	public	SimpleGUIElement			elemGold;
	
	public	SimpleGUIElement			elemPlayerWeight;
	
	public	SimpleGUIElement			elemPlayerArmor;
	
	public	bool						showGold							= true;

	public static float					GOLD_FACTOR_BUY						= 1.0f;
	public static float					GOLD_FACTOR_SELL					= 0.1f;
	public static string				PREFAB_MONEYBAG					= "itemsGui/Moneybag";
	
	protected SimpleGUIElement			currentSelection;
	
	protected SimpleGUIContainer		myContainer;
	
	protected int						nextObjectIndex;
	
	/// <summary>
	/// Must be set with setInventory before the panel is shown, because refreshContents reads from
	/// it without a null check.
	/// </summary>
	protected Inventory					inventoryToDisplay		= null;
	/// <summary>
	/// -1 means no filter; otherwise read as an Inventory.EquipSlot when filterIsSlot is true, else
	/// as an ItemDef.ItemCategory.
	/// </summary>
	protected int						filterCategory;
	protected bool						filterIsSlot			= false;

	/// <summary>
	/// Scratch reference shared by updateItemLabel and refreshEquipStatus.
	/// </summary>
	protected ItemInstance				itemScratch;

	void Start()
	{
		if ((myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer))) != null)
			myContainer.setContainerListener(this);

		// An AudioSource is added when missing, so playSelectSound always finds one.
		if (GetComponent<AudioSource>() == null)
			gameObject.AddComponent<AudioSource>();
		GetComponent<AudioSource>().playOnAwake = false;	
		
		onInit();
	}
	
	protected void playSelectSound()
	{
		GetComponent<AudioSource>().clip = clipSelect;
		GetComponent<AudioSource>().Play();
	}
	
	public virtual void onInit()
	{
	}

	/// <summary>
	/// Passed to ItemInfoPanel.showItemInfo; subclasses can return another factor, e.g. a buy
	/// factor.
	/// </summary>
	public virtual float getGoldFactor()
	{
		return GOLD_FACTOR_SELL;
	}
	
	public void setInventory(Inventory inv)
	{
		inventoryToDisplay = inv;
	}
	
	public void setFilterCategory(int cat)
	{
		setFilterCategory(cat, false);
	}
	
	public void setFilterCategory(int cat, bool filterIsSlot)
	{
		filterCategory = cat;
		this.filterIsSlot = filterIsSlot;
		print ("setFilter: " + cat + " isSlot: " + filterIsSlot);
		onSetFilterCategory(cat, filterIsSlot);
	}
	
	protected virtual void onSetFilterCategory(int cat, bool filterIsSlot)
	{ }
	
	public virtual void selectionChanged(SimpleGUIContainer container) 
	{
		print ("GuiInventory " + gameObject.name + " selection changed to index: " + myContainer.getSelectionIndex());
		SimpleGUIElement newSelection = container.getSelection();
		
		if (newSelection == null)
       	{
       		// When the selection is cleared, the old element stops animating and gets its plain
       		// label back.
       		if (currentSelection != null)
       		{
       			currentSelection.stopAnimation();
       			updateItemLabel(currentSelection);
				currentSelection = null;
       		}
		}
       	else
       	{
       		if (newSelection != currentSelection)
       		{
       			if (currentSelection != null)
       			{
	    			currentSelection.stopAnimation();
       				updateItemLabel(currentSelection);
       				
       			}
       			
    			// Gives the newly selected element a 0.25 s scale animation using 1.1x and 1x
    			// scale vectors.
    			newSelection.animateScale(TransformAnimator.TransformOp.Animate, 1.1f * Vector3.one, Vector3.one, 0f, 0.25f);
       		}
			// Also assigned when the selection is unchanged, so onSelect still runs for the same
			// element.
			currentSelection = newSelection;
		}
		
		// Any selection change closes an open confirm dialog, so it cannot act on a stale item.
		if (GuiConfirmDialog.instance.isDialogEnabled())
		{
			GuiConfirmDialog.instance.hide();
		}
		
		onSelect();
	}
	
	protected virtual void onSelect()
	{
	}
	
	public virtual void onSlotSelected(Inventory.EquipSlot slot)
	{
	}
	
	/// <summary>
	/// Compares by reference and returns the child position, or -1 when no child holds the item.
	/// </summary>
	public int getItemIndex(ItemInstance item)
	{
		List<SimpleGUIElement> children = myContainer.getChildren();
		int idx = 0;
		foreach (SimpleGUIElement elem in children)
		{
			if (elem.getDataObject() == item) 
				return idx;
			idx++;
		}
		return -1;
	}
	
	public SimpleGUIElement getCurrentSelection()
	{
		return currentSelection;
	}
	
	protected void configFilterTarget()
	{
		if (filterContainer != null)
		{
			BtnInventoryFilter[] filters = filterContainer.GetComponentsInChildren<BtnInventoryFilter>();
			for (int i = 0; i < filters.Length; i++)
			{
				filters[i].guiInventoryToFilter = this;
			}
		}
	}
	
	protected void updateActiveFilterElement()
	{
		if (filterContainer != null)
		{
			SimpleGUIElement[] elems = filterContainer.GetComponentsInChildren<SimpleGUIElement>();
			for (int i = 0; i < elems.Length; i++)
			{
				if (filterIsSlot)
				{
					// With a slot filter no filter button is highlighted.
					filterContainer.setActiveChild(null, false);
				}
				else
				{
					// With -1 (all items) only a button whose elemInt is -1 would be highlighted.
					if (elems[i].elemInt == filterCategory)
					{
						filterContainer.setActiveChild(elems[i], false);
					}
				}
			}
		}
	}
	
    public virtual void preShowContents(SimpleGUIContainer container) 
	{
		configFilterTarget();
		
		if (filterContainer != null)
			filterContainer.show(false);
		
		// Each showing starts from the unfiltered list.
		setFilterCategory(-1);
		refreshContents();
	}
	
	public virtual void preHideContents(SimpleGUIContainer container) 
	{ 
		if (currentSelection != null)
		{
			currentSelection.stopAnimation();
			currentSelection = null;
			hideItemInfo();
		}
	}
	
	/// <summary>
	/// Puts equipped items first, then orders by definition name; e.g. an equipped "Sword" against
	/// an unequipped "Axe" returns -1, so the sword comes first.
	/// </summary>
	public static int CompareItemsPlayer(ItemInstance itemInstance1, ItemInstance itemInstance2)
	{
		// Equipped items to the front of the list
		if (PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance2) &&
			!PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance1))
		{
			return 1;
		}
		else if (PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance1) &&
			!PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance2))
		{
			return -1;
		}

		return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
	}
			
	public static int CompareItems(ItemInstance itemInstance1, ItemInstance itemInstance2)
	{
		return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
	}
	
	protected void setGoldInfo(SimpleGUIElement elem, int amount)
	{
		elem.GetComponent<Renderer>().material.mainTexture = MyGameMgr.getInstance().iconTexCoins;
		elem.elemData1 = null;
		// Gold elements carry the amount in elemInt and no data object, so updateItemLabel would
		// clear their label.
		elem.elemInt = amount;
		elem.setDataObject(null);
		elem.show(true);
		elem.setLabelText(amount + " gold pieces");
	}
	
	protected void setItemInfo(SimpleGUIElement elem, ItemInstance item)
	{
		if (item == null)
		{
			elem.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureEmpty();
			elem.elemData1 = null;
			elem.setDataObject(null);
		}
		else
		{
			elem.GetComponent<Renderer>().material.mainTexture = item.getGuiIconTexture();
			// "Select" is the event tag for item rows; empty rows get a null tag.
			elem.elemData1 = "Select";
			elem.setDataObject(item);
		}
		
		elem.show(true);
		updateItemLabel(elem);
	}
	
	public virtual void onRefreshContents()
	{
	}
	
	public virtual void refreshContents()
	{
		reset();
		refreshGold();
		refreshPlayerWeight();

		if (filterContainer != null)
		{
			filterContainer.show(false);
			updateActiveFilterElement();
		}
		
		List<ItemInstance> items = null;
		
		if (filterCategory < 0)
		{
			items = inventoryToDisplay.getAllItems();
		}
		else if (filterIsSlot)
		{
			items = inventoryToDisplay.getItemsBySlot((Inventory.EquipSlot)filterCategory);
		}
		else
		{
			items = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
		}
		
		// Only the current actor's own inventory is sorted; other inventories keep the order their
		// getters return.
		if (PlayerInterface.instance.currentActor.inventory == inventoryToDisplay)
		{
			Util.InsertionSort<ItemInstance>(items, CompareItemsPlayer);
		}

		int i = 0;
		
		foreach (ItemInstance item in items)
		{
			// Items without a GUI prefab are skipped, and i only counts shown rows, so
			// containerOrder stays contiguous.
			if (item.hasGuiPrefab())
			{
				SimpleQuad q = getNextQuad();
				updateItemLabel(q);
				q.show(true);
				q.containerOrder = i;
				q.useAutoLayout = true;
				q.stopAnimation();
				q.setDataObject(item);
				setItemInfo(q, item);
				i++;
			}
		}
		
		myContainer.layout();
		onRefreshContents();
	}
	
	protected void updateItemLabel(SimpleGUIElement elem)
	{
		itemScratch = (ItemInstance)elem.getDataObject();
        if (itemScratch == null)
        {
			elem.setLabelText(string.Empty);
        }
        else
        {
	        // A quantity of 0 or 1 shows the bare name; 3 potions show as "Potion (3)".
	        if (itemScratch.currentQuantity <= 1)
	        {
				elem.setLabelText(itemScratch.def.name);
	        }
	        else
	        {
				elem.setLabelText(itemScratch.def.name + " (" + itemScratch.currentQuantity + ")");
	        }
	    }
	    itemScratch = null;
	}
	
	protected void refreshEquipStatus()
	{
		foreach (SimpleGUIElement e in myContainer.getChildren())
		{
			if (e.useAutoLayout == false)
				continue;
			
			SimpleQuad q = (SimpleQuad)e;
			if (q == null) return;

			itemScratch = (ItemInstance)e.getDataObject();
			if (itemScratch != null)
			{
				if (inventoryToDisplay.isEquipped(itemScratch))
				{
					// The equip state is shown through the material's "_DetailTex" texture, a
					// checkmark or an empty box.
					q.GetComponent<Renderer>().material.SetTexture("_DetailTex", texCheckmark);
				}
				else
				{
					q.GetComponent<Renderer>().material.SetTexture("_DetailTex", texUnchecked);
				}
			}
		}
	}
	
	protected void clearItemLabel(SimpleGUIElement elem)
	{
		elem.setLabelText(string.Empty);
	}
	
	protected SimpleQuad getNextQuad()
	{
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}
	
	protected void clearSimpleButton(SimpleQuad simpleButton)
	{
		simpleButton.setDataObject(null);
		simpleButton.setLabelText(string.Empty);
	}
	
	/// <summary>
	/// Every pooled quad loses its data object and label before the pool is reset, so reused quads
	/// start empty.
	/// </summary>
	public void reset()
	{
		List<ObjectPoolEntry> pool = myContainer.getGuiObjectPool();
		foreach (ObjectPoolEntry entry in pool)
		{
			SimpleQuad sq = entry.obj.GetComponent<SimpleQuad>();
			clearSimpleButton(sq);
		}
		myContainer.resetGuiPool();
		PlayerInterface.instance.actionWheel.hide(true);
	}
	
	public void showGoldInfo(int amount)
	{
		// Needs a current selection; the gold panel is placed 0.05 GUI units right of the
		// selection's upper-right corner.
		Vector2 screenPos = currentSelection.r.getUpperRight();
		ItemInfoPanel.instance.showGoldInfo(currentSelection.screenToGui(screenPos) + new Vector2(0.05f, 0), amount);
	}
	
	public void showItemInfo(ItemInstance item)
	{
		if (item == null)
		{
			ItemInfoPanel.instance.clear();
			return;
		}
		
		Vector2 screenPos = currentSelection.r.getUpperRight();
		ItemInfoPanel.instance.showItemInfo(item, getGoldFactor());
		
		// arrange panel appropriately
			Vector2 pos = new Vector2(ItemInfoPanel.instance.txt.r.left, ItemInfoPanel.instance.txt.r.bottom); 
			// The action buttons go below the info text's bottom-left corner, with a wider x
			// offset (0.075) on 4:3 screens.
			Vector2 moveDown = new Vector2(0.045f, 0.03f);
			if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
			{
				moveDown.x = 0.075f;
			}
			actionContainer.setPositionGuiRelative(currentSelection.screenToGui(pos) + moveDown);
	}
	
	protected void refreshGold()
	{
		if (elemGold != null)
		{
			// Concatenation with "" turns the gold amount into text.
			elemGold.getTextElement().setText("" + getGoldToShow());
			elemGold.show(false);
		}
	}
	
	protected virtual int getGoldToShow()
	{
		return PlayerInterface.instance.currentActor.inventory.getGold();
	}
	
	protected void refreshPlayerArmor()
	{
		if (elemPlayerArmor != null)
		{
			elemPlayerArmor.getTextElement().setText("Armor: " + PlayerInterface.instance.currentActor.inventory.getTotalArmor());
			elemPlayerArmor.show(false);
		}
	}
	
	protected void refreshPlayerWeight()
	{
		if (elemPlayerWeight != null)
		{
			elemPlayerWeight.getTextElement().setText("Weight: " + PlayerInterface.instance.currentActor.inventory.getTotalWeight() + "/" + PlayerInterface.instance.currentActor.getMaxWeight());
			elemPlayerWeight.show(false);
		}
	}
	
	public virtual void hideItemInfo()
	{
		ItemInfoPanel.instance.clear();
		
		if (actionContainer != null)
			actionContainer.clearChildren(true, SimpleGUI.instance.transform);
			
		if (filterContainer != null)
			filterContainer.show(false);
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
	}
	
    public virtual void postShowContents(SimpleGUIContainer container) 
    {
    }

	protected void removeElement(SimpleGUIContainer container, SimpleGUIElement elemToRemove)
	{
		// Returns the element to the pool and slides each later auto-laid-out element up by the
		// gap between the removed element and its successor. E.g. removed at y 0.5 and next at y
		// 0.3 gives offsetY -0.2, so the next element moves to 0.5. This assumes even spacing.
		List<SimpleGUIElement> children = container.getChildren();
		
		bool doRepositions = false;
		float oldElemPosY = 0;
		float offsetY = 0;
		bool foundOffset = false;
		foreach(SimpleGUIElement elem in children)
		{
			if (elem.useAutoLayout == false)
				continue;
				
			if (elem == elemToRemove)
			{
				doRepositions = true;
				oldElemPosY = elem.transform.position.y;
				ObjectPoolMgr.instance.returnObject(elem.gameObject);
			}
			else if (doRepositions)
			{
				if (!foundOffset)
				{
					foundOffset = true;
					offsetY = elem.transform.position.y - oldElemPosY;
				}
				elem.transform.position = new Vector3(
									  elem.transform.position.x, 
									  elem.transform.position.y - offsetY, 
									  elem.transform.position.z);
				// The screen rect is recomputed so hit tests match the moved position.
				elem.calcScreenRect();
			}
		}
	
		// Removed after the loop, since removing inside the foreach would break the enumeration.
		children.Remove(elemToRemove);
	}
}
