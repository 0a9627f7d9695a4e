/*
 * Runs the crafting station screen: it lists the recipes the player knows for the station's
 * attributes, shows details and requirements for the selected one, and crafts when the Craft
 * button fires. config sets the station type and attribute list, and preShowContents rebuilds the
 * list through refreshContents. Selection goes from selectionChanged to onSelect to
 * showItemSummary, which uses hasIngredients to decide whether btnCraft is visible. onEvent with
 * elemData1 "Craft" rechecks the inventory, consumes ingredients, adds the crafted item, then
 * rebuilds the list, plays the craft sound and shows a message.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// GUI Craftng
/// </summary>

public class GuiCraftStationPanel : SimpleEventHandler, ContainerListener
{
	/// <summary>
	/// Set in Awake; with several panels, the last one to wake wins.
	/// </summary>
	public static GuiCraftStationPanel instance;

	public AudioClip clipSelect;
	public SimpleGUIElement btnCraft;
	public SimpleGUIElement elemTitleSkill;
	public SimpleText txtSkill;
	public SimpleGUIElement elemTitleReq;
	public SimpleGUIContainer containerRequirements;

	public AudioClip clipCraft;
	
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;

	/// <summary>
	/// Replaced by config, which keeps the caller's list reference rather than copying it.
	/// </summary>
	protected List<Attribute.AttributeId> atts = new List<Attribute.AttributeId>();

	protected CraftingStation.StationType type;

	protected ItemInstance itemScratch;
		
	private void Awake() {
		// Assigned in Awake so other components can reach the panel before its Start runs.
		instance = this;
	}
	
	private void Start()
	{
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
		{
			myContainer.setContainerListener(this);
		}			
		if (GetComponent<AudioSource>() == null) {
			this.gameObject.AddComponent<AudioSource>();
		}
		GetComponent<AudioSource>().playOnAwake = false;
		// A spatialBlend of 0 makes the select sound fully 2D.
		GetComponent<AudioSource>().spatialBlend = 0;

		onInit();
	}
	
	protected void playSelectSound() {
        GetComponent<AudioSource>().clip = clipSelect;
        GetComponent<AudioSource>().Play();
    }

	protected void playCraftSound() {
		// The craft sound goes through the sound pool at the current actor's game object, not
		// through this panel's AudioSource.
		SoundPoolMgr.instance.playClip(PlayerInterface.instance.currentActor.gameObject, clipCraft);
    }
	
	public virtual void onInit() {
	}
	

	/// <summary>
	/// Should be called before the panel opens, since refreshContents reads atts; also sets the
	/// skill title to the station type name.
	/// </summary>
	public void config(CraftingStation.StationType type, List<Attribute.AttributeId> atts) {
		this.type = type;
		this.atts = atts;

		elemTitleSkill.setLabelText(this.type.ToString());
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
			// As in the recipe panel, reselecting the same element skips the magnify but still
			// runs onSelect.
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
		
		if (GuiConfirmDialog.instance.isDialogEnabled())
		{
			GuiConfirmDialog.instance.hide();
		}

		onSelect();				
	}
	
	protected void onSelect()
	{
		if (currentSelection == null)
		{
			hideItemInfo();
			// The craft button is hidden whenever nothing is selected.
			btnCraft.hide(true);
			return;
		}
		
		ItemInstance item = (ItemInstance)currentSelection.getDataObject();
		showItemSummary(item);
	}
	
	public void showItemSummary(ItemInstance item) {
		showItemInfo(item);
		playSelectSound();
		print ("showItemSummary item ID: " + item.def.id);


		// Update associated requirements panel
		GuiCraftReqPanel crp = containerRequirements.GetComponent<GuiCraftReqPanel>();
		// The button is shown first, then hidden again below if ingredients are short.
		btnCraft.show(false);
		crp.setRecipeId(item.def.id);
		containerRequirements.show(false);
		elemTitleReq.show(false);
		elemTitleSkill.show(false);

		// skill
		RecipeDef rd = RecipeDefMgr.getRecipeDef(item.def.id);
		// Assumes a RecipeDef exists for the item id; the text is the attribute name, a space,
		// then minSkill.
		txtSkill.setText (rd.attId.ToString() + " " + rd.minSkill);
		txtSkill.show(false);

		// Show Craft button ?
		if (hasIngredients(rd)) {
			btnCraft.show(true);
		}
		else {
			btnCraft.hide(true);
		}
	}

	public SimpleGUIElement getCurrentSelection() {
		return currentSelection;
	}

	public virtual void preShowContents(SimpleGUIContainer container)
	{
		// Unlike the recipe panel, opening keeps atts as set by config.
		refreshContents();
	}

	public virtual void preHideContents(SimpleGUIContainer container)
	{
		if (currentSelection != null)
		{
			currentSelection.stopAnimation();
			currentSelection = null;
		}
	}
	
    public static int CompareItems(ItemInstance itemInstance1, ItemInstance itemInstance2)
    {
        return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
    }
    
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
        reset();

        ItemInfoPanel.instance.clear();
        myContainer.clearSelection();
        
		List<string> recipeIds = null;
		// Fetches recipes for every attribute in atts.
		recipeIds = PlayerDataMgr.instance.recipeMgr.getRecipes(atts);

		// Add items that can be crafted
		List<ItemInstance> newItems = new List<ItemInstance>(); // stuff to add
		foreach (string itemId in recipeIds) {
			// The instances are then sorted with GuiCraftRecipePanel.CompareItems, and only those
			// with a GUI prefab get quads, numbered without gaps.
			newItems.Add (ItemDefMgr.getItemDef(itemId).createItemInstance());
		}

		// sort it
        Util.InsertionSort<ItemInstance>(newItems, GuiCraftRecipePanel.CompareItems);

		// Add sorted list of items to GUI
		int containerOrder = 0;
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
        myContainer.layout();

		onRefreshContents();
    }
	
	
    protected void updateItemLabel(SimpleGUIElement elem)
    {
        // Writes the def name, or an empty label when no item is attached; itemScratch is nulled
        // afterwards.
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
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}
	
	protected void clearSimpleButton(SimpleQuad simpleButton)
	{
        simpleButton.setDataObject(null);
        simpleButton.setLabelText(string.Empty);
	}
	
	public void reset()
	{
		// Clears data and label on every pooled quad before the pool is reset.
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
            // Prices shown use the sell gold factor.
            ItemInfoPanel.instance.showItemInfo(item, GuiInventory.GOLD_FACTOR_SELL);
        }
    }

	public virtual void hideItemInfo() {
       ItemInfoPanel.instance.clear();
		
		containerRequirements.hide(false);
		elemTitleReq.hide(false);
		elemTitleSkill.hide(false);
		txtSkill.hide(false);
	}
	
    public override void onEvent(SimpleGUIElement elem)
    {
		// Only the "Craft" event with a current selection does anything; other events are just
		// logged.
		Debug.Log ("CraftStation: " + elem.elemData1);
		if (elem.elemData1 == "Craft" && getCurrentSelection() != null) {
			// itemScratch holds the selected item for the rest of this handler.
			itemScratch = (ItemInstance)getCurrentSelection().getDataObject();
			Debug.Log ("Craft: " + itemScratch.def.name);

			// Can we craft it ? Have enough ingredients?
			RecipeDef rd = RecipeDefMgr.getRecipeDef(itemScratch.def.id);
			bool bCannotCraft = false;
			string msg = "You crafted a " + itemScratch.def.name;

			if (!bCannotCraft) {
				// Rechecks the inventory at click time, because it may have changed since the
				// button was shown.
				foreach (RecipeItem item in rd.listRecipeItems) {
					if (PlayerInterface.instance.currentActor.inventory.getItemCount(item.itemId) < item.quantity) {
						bCannotCraft = true;
						msg = "You are missing an ingredient.";
					}
				}
			}

			// Update player inventory
			if (!bCannotCraft) {
				// consume ingredients
				foreach (RecipeItem item in rd.listRecipeItems) {
					// Each loop pass consumes one instance found by id, so a quantity of 3 means
					// three find-and-consume calls.
					int iq = item.quantity;
					for (int i=0; i < iq; i++) {
						PlayerInterface.instance.currentActor.inventory.consumeItemInstance(
							PlayerInterface.instance.currentActor.inventory.findItembyId(item.itemId));
					}
				}
				// create referenced item
				PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef(rd.itemId));
			}

			// Rebuilds the list after the inventory change, which also clears the selection; the
			// sound and message follow both on success and when an ingredient is missing.
			refreshContents();
			playCraftSound();
			MyGameMgr.getInstance().showMessage(msg);
		}    
    }

	/// <summary>
	/// Returns false at the first short ingredient; a recipe with no ingredients returns true.
	/// </summary>
	protected bool hasIngredients(RecipeDef rd) {
		foreach (RecipeItem item in rd.listRecipeItems) {
			if (PlayerInterface.instance.currentActor.inventory.getItemCount(item.itemId) < item.quantity) {
				return false;
			}
		}
		return true;
	}

	public virtual void postShowContents(SimpleGUIContainer container) {
	}
}
