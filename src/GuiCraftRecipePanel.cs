/*
 * Shows the player's known crafting recipes as a name-sorted list of icon quads in a pooled GUI
 * container, optionally narrowed to one attribute. Start registers this component as its
 * container's listener, makes sure an AudioSource exists, then calls the onInit hook. When the
 * container opens, preShowContents clears the filter and rebuilds the list through
 * refreshContents. Selection changes run through selectionChanged to onSelect, which either hides
 * the info widgets or shows the item in ItemInfoPanel and passes its id to the GuiCraftReqPanel on
 * containerRequirements. currentSelection carries the magnified element between these calls.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuiCraftRecipePanel : SimpleEventHandler, ContainerListener
{
	public AudioClip clipSelect;
	public SimpleGUIContainer filterContainer;
	public SimpleGUIElement elemTitleSkill;
	public SimpleText txtSkill;
	public SimpleGUIElement elemTitleReq;
	public SimpleGUIContainer containerRequirements;
	
	/// <summary>
	/// Element last treated as selected; selectionChanged uses it to undo the magnify on the old
	/// element, and preHideContents clears it.
	/// </summary>
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;

	/// <summary>
	/// Gates filterAttId: refreshContents and updateActiveFilterElement only read the attribute
	/// while this is true.
	/// </summary>
	protected bool filterByAttribute;
	protected Attribute.AttributeId filterAttId;

	/// <summary>
	/// Holds a value only inside updateItemLabel and is set back to null before it returns.
	/// </summary>
	protected ItemInstance itemScratch;
		
	private void Start()
	{
		// Later methods such as reset and refreshContents use myContainer without a null check, so
		// they require a SimpleGUIContainer on this object.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
		{
			myContainer.setContainerListener(this);
		}			
		// Adds an AudioSource when missing so playSelectSound can fetch one without a null check;
		// playOnAwake is turned off so nothing plays at startup.
		if (GetComponent<AudioSource>() == null) {
			this.gameObject.AddComponent<AudioSource>();
		}
		GetComponent<AudioSource>().playOnAwake = false;
		
		// Runs after the container and audio setup so overrides can rely on both.
		onInit();
	}
	
	protected void playSelectSound() {
        GetComponent<AudioSource>().clip = clipSelect;
        GetComponent<AudioSource>().Play();
    }
	
	public virtual void onInit() {
	}
	

	/// <summary>
	/// Only drops the flag; filterAttId keeps its old value but is ignored until setFilterAttribute
	/// is called again.
	/// </summary>
	public void clearFilter() {
		filterByAttribute = false;
	}

	/// <summary>
	/// Neither filter setter rebuilds the list; refreshContents must run for the change to show.
	/// </summary>
	public void setFilterAttribute(Attribute.AttributeId attId) {
		filterByAttribute = true;
		filterAttId = attId;
	}	
	    	
    // from ContainerListener
	public void selectionChanged(SimpleGUIContainer container)
	{
		print ("CraftRecipe " + this.gameObject.name + " selection changed to index: " + myContainer.getSelectionIndex());
		
		SimpleGUIElement elem = container.getSelection();
		if (elem == null)
		{
			// unselected previous selection
			if (currentSelection != null)
			{
				currentSelection.stopAnimation();
				updateItemLabel(currentSelection);
				currentSelection = null;
			}
			// nothing selected
		}
		else
		{
			// Picking the element that is already selected skips the magnify animation, but
			// onSelect still runs below, so the select sound plays again.
			if (elem != currentSelection)
			{
				// restore previous element
				if (currentSelection != null)
				{	
					currentSelection.stopAnimation();
					updateItemLabel(currentSelection);
				}
				// magnify new element
				elem.animateScale(TransformAnimator.TransformOp.Animate, 1.1f * Vector3.one, Vector3.one, 0f, 0.25f);					
			}
			currentSelection = elem;
		}
		
		// Any open confirm dialog is closed on each selection change.
		if (GuiConfirmDialog.instance.isDialogEnabled())
		{
			GuiConfirmDialog.instance.hide();
		}

		// onSelect reads currentSelection, so it has to run after the update above.
		onSelect();				
	}
	
	protected void onSelect()
	{
		if (currentSelection == null)
		{
			hideItemInfo();
			return;
		}
		
		// The data object is the ItemInstance stored by setItemInfo.
		ItemInstance item = (ItemInstance)currentSelection.getDataObject();
		showItemSummary(item);
	}
	
	public void showItemSummary(ItemInstance item) {
		showItemInfo(item);
		playSelectSound();
		// Dereferences item, so unlike showItemInfo this needs a non-null item.
		print ("showItemSummary item ID: " + item.def.id);


		// Update associated requirements panel
		GuiCraftReqPanel crp = containerRequirements.GetComponent<GuiCraftReqPanel>();
		// Recipes are looked up by the crafted item's def id; it is set before the requirements
		// container is shown because GuiCraftReqPanel.refreshContents reads that id.
		crp.setRecipeId(item.def.id);
		containerRequirements.show(false);
		elemTitleReq.show(false);
		elemTitleSkill.show(false);
		txtSkill.show(false);
	}



	public SimpleGUIElement getCurrentSelection() {
		return currentSelection;
	}


//////////////// FILTER

	// Updates GUI element highlight to reflect current value of our type / attribute
	// variables.
	protected void updateActiveFilterElement() {
		if (filterContainer != null) {
			// With no filter, the first child element found is made active as the unfiltered
			// choice.
			SimpleGUIElement[] aElem = filterContainer.GetComponentsInChildren<SimpleGUIElement>();

			if (!filterByAttribute) {
				filterContainer.setActiveChild(aElem[0], false);
			}
			else {
			    for (int i=0; i < aElem.Length; i++) {
			        // Matches the element whose elemData1 equals the enum member's name; the loop
			        // does not break, so with several matches the last one stays active, and with
			        // none the active child is left as it was.
			        if (aElem[i].elemData1 == filterAttId.ToString()) {
        				filterContainer.setActiveChild(aElem[i], false);
 			        }
			    }
			}

		}
	}

	/// <summary>
	/// The filter is cleared each time the panel opens, so an attribute filter does not carry over
	/// from a previous opening.
	/// </summary>
	public virtual void preShowContents(SimpleGUIContainer container)
	{
		if (filterContainer != null) {
			filterContainer.show(false);
		}

		clearFilter();
		refreshContents();
	}

	/// <summary>
	/// Stops the magnify and forgets the selection so the next opening starts with nothing
	/// selected.
	/// </summary>
	public virtual void preHideContents(SimpleGUIContainer container)
	{
		if (currentSelection != null)
		{
			currentSelection.stopAnimation();
			currentSelection = null;
		}
	}
	
    /// <summary>
    /// Culture-sensitive string compare on display names; used as the sort key for the recipe list.
    /// </summary>
    public static int CompareItems(ItemInstance itemInstance1, ItemInstance itemInstance2)
    {
        return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
    }
    
    /// <summary>
    /// A null item shows the blank icon and clears the data object, which makes updateItemLabel
    /// write an empty label.
    /// </summary>
    protected void setItemInfo(SimpleGUIElement elem, ItemInstance item)
    {
        if (item == null)
        {
            elem.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureBlank();			
            elem.elemData1 = null;
            elem.setDataObject(null);
        }
        else
        {
            elem.GetComponent<Renderer>().material.mainTexture = item.getGuiIconTexture();			
            elem.elemData1 = item.def.id;
            elem.setDataObject(item);
        }            
        elem.show(true);
		updateItemLabel(elem);    
	}

	public virtual void onRefreshContents() {
	}
    
    public void refreshContents()
    {
        // Clears pooled quads first so quads reused below carry no earlier item or label.
        reset();

		if (filterContainer != null) {
			filterContainer.show(false);
			updateActiveFilterElement();
		}

        ItemInfoPanel.instance.clear();
        myContainer.clearSelection();
        
		List<string> recipeIds = null;
		// Asks the recipe manager for one attribute's recipes when filtering, otherwise for all of
		// them.
		if (filterByAttribute) {
			recipeIds = PlayerDataMgr.instance.recipeMgr.getRecipes(filterAttId);
		}
		else {
			recipeIds = PlayerDataMgr.instance.recipeMgr.getRecipes();
		}

		// Add items that can be crafted
		List<ItemInstance> newItems = new List<ItemInstance>(); // stuff to add
		foreach (string itemId in recipeIds) {
			// Assumes every recipe id has an item def.
			newItems.Add (ItemDefMgr.getItemDef(itemId).createItemInstance());
		}

		// sort it
        Util.InsertionSort<ItemInstance>(newItems, CompareItems);

		// Add sorted list of items to GUI
		int containerOrder = 0;
		// After sorting with CompareItems, only items with a GUI prefab get a quad, and
		// containerOrder counts only those, so order has no gaps: with recipes A, B, C sorted and
		// B lacking a prefab, A gets 0 and C gets 1.
		foreach (ItemInstance item in newItems) {            
			if (item.hasGuiPrefab()) {
				SimpleGUIElement guiElem = getNextQuad();
				guiElem.containerOrder = containerOrder;
				guiElem.useAutoLayout = true;
				guiElem.stopAnimation();

				setItemInfo(guiElem, item);
				containerOrder++;
			}
		}						
        // Layout runs once after all quads are filled, then the onRefreshContents hook runs last.
        myContainer.layout();

		onRefreshContents();
    }
	
	
    /// <summary>
    /// Writes the item's def name as the label, or an empty label when the element holds no item.
    /// </summary>
    protected void updateItemLabel(SimpleGUIElement elem)
    {
        itemScratch = (ItemInstance)elem.getDataObject();
        if (itemScratch == null)
        {
            elem.setLabelText(string.Empty);
        }
        else
        {
            if (itemScratch.currentQuantity <= 1)
            {
                elem.setLabelText(itemScratch.def.name);
            }
            else
            {
                elem.setLabelText(itemScratch.def.name);
            }            
        }
        itemScratch = null;                        
    }
    
    protected void clearItemLabel(SimpleGUIElement elem)
    {
        elem.setLabelText(string.Empty);
    }
		
	protected SimpleQuad getNextQuad()
	{
		// Assumes every pooled element is a SimpleQuad.
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}
	
	protected void clearSimpleButton(SimpleQuad simpleButton)
	{
        simpleButton.setDataObject(null);
        simpleButton.setLabelText(string.Empty);
	}
	
	public void reset()
	{
		// Clears data and label on every pooled entry, in use or not, before resetGuiPool; each
		// entry needs a SimpleQuad component.
		List<ObjectPoolEntry> pool = myContainer.getGuiObjectPool();
		
		foreach (ObjectPoolEntry entry in pool)
		{
			SimpleQuad q = entry.obj.GetComponent<SimpleQuad>();
			clearSimpleButton(q);
		}
        myContainer.resetGuiPool();
	}

    public void showItemInfo(ItemInstance item)
    {
        if (item == null)
        {
            ItemInfoPanel.instance.clear();
        }
        else
        {
            // Prices in the info panel use the sell gold factor.
            ItemInfoPanel.instance.showItemInfo(item, GuiInventory.GOLD_FACTOR_SELL);
        }
    }

	/// <summary>
	/// Virtual so subclasses can hide extra widgets; hides the four elements that showItemSummary
	/// shows.
	/// </summary>
	public virtual void hideItemInfo() {
       ItemInfoPanel.instance.clear();

		if (filterContainer != null) {
			filterContainer.show(false);
		}

		containerRequirements.hide(false);
		elemTitleReq.hide(false);
		elemTitleSkill.hide(false);
		txtSkill.hide(false);

	}
	
    /// <summary>
    /// Button events are ignored here; selection arrives through the container listener instead.
    /// </summary>
    public override void onEvent(SimpleGUIElement elem)
    {
    }

	public virtual void postShowContents(SimpleGUIContainer container) {
	}
}
