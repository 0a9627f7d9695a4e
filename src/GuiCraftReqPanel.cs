/*
 * Lists the ingredients of one recipe and tells the player whether it can be crafted. The owning
 * panel calls setRecipeId, and refreshContents, run from preShowContents when the container opens,
 * looks up the RecipeDef and fills pooled quads with each ingredient's icon and name plus
 * quantity. It also shows the recipe's attribute and checks the current actor's inventory. The
 * resulting message is written through the doShowMsg coroutine, whose text and timing depend on
 * isCraftingStationGui.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiCraftReqPanel : SimpleEventHandler, ContainerListener
{
	public SimpleText txtSkill;
	public SimpleText txtMsg;
	/// <summary>
	/// Chooses between the station hint and an empty message, and whether doShowMsg changes
	/// delayStutter.
	/// </summary>
	public bool isCraftingStationGui = false;

	protected SimpleGUIContainer myContainer;
	/// <summary>
	/// Set by setRecipeId; an id with no RecipeDef makes refreshContents clear the message and
	/// return early.
	/// </summary>
	protected string recipeId;

	private void Start()
	{
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
		{
			myContainer.setContainerListener(this);
		}			
	}
	
    // from ContainerListener
	public void selectionChanged(SimpleGUIContainer container)
	{	
	}
	
	public virtual void preShowContents(SimpleGUIContainer container)
	{
		refreshContents();
	}

	public virtual void preHideContents(SimpleGUIContainer container)
	{
	}
	
    public static int CompareItems(ItemInstance itemInstance1, ItemInstance itemInstance2)
    {
        return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
    }
    
    /// <summary>
    /// Unlike the recipe panel, no data object is stored, so these quads only show an icon and
    /// text.
    /// </summary>
    protected void setItemInfo(SimpleGUIElement elem, ItemDef itemDef, int quantity)
    {
        if (itemDef == null)
        {
            elem.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureBlank();			
            elem.elemData1 = null;
        }
        else
        {
            elem.GetComponent<Renderer>().material.mainTexture = itemDef.getGuiIconTexture();			
            elem.elemData1 = itemDef.id;
        }   

		elem.show(true);     
		// The quantity is shown only above one: a quantity of 3 gives "Name (3)", while 1 gives
		// just the name.
		if (quantity > 1) {
			elem.setLabelText(itemDef.name + " (" + quantity + ")");
		}
		else {
	        elem.setLabelText(itemDef.name);
		}
	}

	public void setRecipeId(string id) {
		recipeId = id;
	}
    
    public void refreshContents()
    {
        reset();

		RecipeDef rd = RecipeDefMgr.getRecipeDef(recipeId);
		int containerOrder = 0;
		// The pool was already reset, so an unknown recipe leaves an empty list with no layout
		// pass.
		if (rd == null) {
			print ("RecipeDef is null for : " + recipeId);
			txtMsg.setText(string.Empty);
			return;
		}

		// Add items that are required
		foreach (RecipeItem item in rd.listRecipeItems) {
			ItemDef itemDef = ItemDefMgr.getItemDef(item.itemId);

			SimpleGUIElement guiElem = getNextQuad();
			guiElem.containerOrder = containerOrder;
			guiElem.useAutoLayout = true;
			guiElem.stopAnimation();
			setItemInfo(guiElem, itemDef, item.quantity);

			containerOrder++;
		}						

		// The skill label shows the recipe's attribute enum name.
		txtSkill.setText (rd.attId.ToString ());

		// Do we have the ingredients ?
		bool bMissingIngredient = false;
		// Any single ingredient below its required count sets the flag; for example, needing 2 of
		// an item while holding 1 counts as missing.
		foreach (RecipeItem item in rd.listRecipeItems) {
			if (PlayerInterface.instance.currentActor.inventory.getItemCount(item.itemId) < item.quantity) {
				bMissingIngredient = true;
			}
		}

		// Missing ingredients take priority, then the station hint outside a station GUI,
		// otherwise an empty message.
		if (bMissingIngredient) {
			StartCoroutine (doShowMsg("You don't have the ingredients for this item."));
		}
		else if (!isCraftingStationGui) {
			StartCoroutine(doShowMsg("Use a " + CraftingStation.getStationDesc(rd.attId) + " to craft this item."));
		}
		else {
			StartCoroutine(doShowMsg(string.Empty));
		}

        myContainer.layout();
	}

	private IEnumerator doShowMsg(string s) {
		// Outside a station GUI, delayStutter is zeroed for one frame and then set to 0.01 before
		// the text is written.
		if (!isCraftingStationGui) {
			txtMsg.delayStutter = 0;
			yield return null;
			txtMsg.delayStutter = 0.01f;
		}
		txtMsg.setText(s);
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
		// Clears data and label on every pooled quad before the pool is reset, so reused quads
		// start empty.
		List<ObjectPoolEntry> pool = myContainer.getGuiObjectPool();
		
		foreach (ObjectPoolEntry entry in pool)
		{
			SimpleQuad q = entry.obj.GetComponent<SimpleQuad>();
			clearSimpleButton(q);
		}
        myContainer.resetGuiPool();
	}


    public override void onEvent(SimpleGUIElement elem)
    {
    }

	public virtual void postShowContents(SimpleGUIContainer container) {
	}
}
