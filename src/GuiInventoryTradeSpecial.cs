/*
 * Runs a shop whose stock comes from the loot definition named "IAP" and whose items are bought
 * with karma, a balance stored in PlayerPrefs. Selecting an item shows its details and one action
 * button labelled with its karma price; pressing it opens a confirm dialog, and the confirm
 * command deducts karma, gives the player a copy of the item and autosaves. When the balance is
 * too low, the dialog offers the karma purchase panel instead. getKarma and modifyKarma are
 * static, so other panels read and change the same balance.
 */
using UnityEngine;
using System.Collections;

public class GuiInventoryTradeSpecial : GuiInventory
{
    /// <summary>
    /// Holds the shop's stock; onInit binds it as the displayed inventory and fills it.
    /// </summary>
    public Inventory shopInventory;
    public SimpleGUIElement btnAction;
    public SimpleGUIElement btnAction2;
    public SimpleGUIElement btnGetKarma;
    public SimpleGUIElement elemKarma;


    public override void onInit()
    {
        setInventory(shopInventory);

        // Each id the loot definition generates becomes one shop item instance, so repeated ids
        // give repeated entries.
        LootDef lootDef = LootDefMgr.getLootDef("IAP");

        System.Collections.Generic.List<string> itemList = lootDef.generateLootItemDefs();
        foreach(string id in itemList)
        {
            shopInventory.addItemInstance(ItemDefMgr.getItemDef(id));
        }


        // In the editor the stored karma is zeroed at every init by subtracting its current value.
        if(Application.isEditor)
        {
            modifyKarma(-getKarma());
        }
    }

    /// <summary>
    /// Prices by substring of the item's name, tested in this order with case-sensitive matching,
    /// so a name holding both Potion and Scroll costs 200; names with none of the three cost 400.
    /// </summary>
    public int getKarmaCost(ItemDef itemDef)
    {
        if(itemDef.name.Contains("Potion"))
        {
            return 200;
        }
        else if(itemDef.name.Contains("Rune"))
        {
            return 300;
        }
        else if(itemDef.name.Contains("Scroll"))
        {
            return 500;
        }
        else
        {
            return 400;
        }

    }

    protected override void onSelect()
    {
        print("selection changed");

        PlayerInterface.instance.actionWheel.hide(true);

        if(currentSelection == null)
        {
            hideItemInfo();
            return;
        }

        actionContainer.clearChildren(true, SimpleGUI.instance.transform);

        ItemInstance item = (ItemInstance)currentSelection.getDataObject();
        showItemSummary(item);
    }

    /// <summary>
    /// Expects a non-null item; the shop list has no gold entry.
    /// </summary>
    public void showItemSummary(ItemInstance item)
    {

        showItemInfo(item);
        playSelectSound();

        print("showItemSummary item ID: "+item.def.id);

        // The action button is retargeted to PurchaseItem with the price as its label, for example
        // 300 Karma for a name containing Rune.
        configureActionButton("PurchaseItem", getKarmaCost(item.def)+" Karma");

        actionContainer.show(false);
        actionContainer.layout();

        actionContainer.setPositionScreenAbsolute(new Vector2(actionContainer.r.left, ItemInfoPanel.instance.getBottomElement().r.bottom));

        int actionChildCount = actionContainer.getChildren().Count;
        if(actionChildCount > 0)
        {
        }

    }
    
    /// <summary>
    /// Reuses one button: command and label are overwritten, and it is added to the row only if not
    /// already there, so repeated selections do not stack duplicates.
    /// </summary>
    protected void configureActionButton(string cmd, string txt)
    {
        btnAction.elemData1 = cmd;
        btnAction.setLabelText(txt);

        if(!actionContainer.getChildren().Contains(btnAction))
        {
            actionContainer.addChildElement(btnAction);
        }	    
    }

    protected void configureActionButton2(string cmd, string txt)
    {
        btnAction2.elemData1 = cmd;
        btnAction2.setLabelText(txt);

        if(!actionContainer.getChildren().Contains(btnAction2))
        {
            actionContainer.addChildElement(btnAction2);
        }	    
    }


    protected override void onSetFilterCategory(int cat, bool filterIsSlot)
    {
        if(filterIsSlot == true)
        {
            Inventory.EquipSlot eSlot = (Inventory.EquipSlot)cat;
        }        
    }


    public override void onEvent(SimpleGUIElement elem)
    {
        if(elem.elemData1 == "PurchaseItem")
        {
            // First step only compares price with balance and opens the dialog; nothing is spent
            // until PurchaseItemConfirm comes back through onEvent.
            ItemInstance select = (ItemInstance) currentSelection.getDataObject();
            if(select != null)
            {
                int cost = getKarmaCost(select.def);
                if(cost <= getKarma())
                {
                    // The dialog's answers return here as the PurchaseItemConfirm and
                    // PurchaseCancel commands.
                    GuiConfirmDialog.instance.showConfirmDialog(this, false, "Purchase this item for "+cost+" Karma?", null, "PurchaseItemConfirm", "PurchaseCancel", 1f);
                }
                else
                {
                    // When short, the confirm answer is GetKarma, which opens the karma purchase
                    // panel.
                    GuiConfirmDialog.instance.showConfirmDialog(this, false, "You need more Karma to purchase that item.", null, "GetKarma", "PurchaseCancel", 1f);
                }    
            }    
        }
        else if(elem.elemData1 == "PurchaseItemConfirm")
        { 
            // The price is checked again at confirmation, so karma is deducted only while the
            // balance still covers it; with 250 karma a 300 item does nothing.
            ItemInstance select = (ItemInstance) currentSelection.getDataObject();
            int cost = getKarmaCost(select.def);
            if(cost <= getKarma())
            {

                modifyKarma(-cost);
                
                // One new instance of the def goes to the player; the shop's own entry is left in
                // place, so the item stays on sale.
                PlayerInterface.instance.currentActor.inventory.addItemInstance(select.def);

                MyGameMgr.getInstance().showMessage("You purchased: "+select.def.name);

                refreshKarma();

                GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
            }
        }
        else if(elem.elemData1 == "PurchaseCancel")
        {
            // Cancelling rebuilds the item summary and its button for the current selection.
            onSelect();
        }
        else if(elem.elemData1 == "GetKarma")
        {
            showGetKarmaGui();
        }
    }

    protected void showGetKarmaGui()
    {
        SimpleGUI.instance.showOnlyElementsWithTags("GuiBuyKarma", "GuiMenuTabs");
    }




    public override void preShowContents(SimpleGUIContainer container)
    {
        Debug.Log("preShowContents: Equip");

        configFilterTarget();
        setFilterCategory(-1);
        refreshContents();
    }
    public override void postShowContents(SimpleGUIContainer container)
    {
    
    }

    private IEnumerator doShowFilter()
    {
        yield return null;
        if(filterContainer != null)
        {
            filterContainer.show(false);
            updateActiveFilterElement();
        }        
    
        refreshPlayerArmor();
    }

    public override void preHideContents(SimpleGUIContainer container)
    {
        Debug.Log("preHideContents: Equip");

        if(currentSelection != null)
        {
            currentSelection.stopAnimation();
            currentSelection = null;
        }        
    }
    public override void refreshContents()
    {
        // Each refresh resets the filter to -1 before reading filterCategory, then rebuilds the
        // karma label and the item list.
        setFilterCategory(-1);
        myContainer.clearSelection();
        reset();
        refreshKarma();

        if(filterContainer != null)
        {
            filterContainer.hide(true);
        }

        System.Collections.Generic.List<ItemInstance> itemsToDisplay = null;

        if(filterCategory < 0)
        {
            itemsToDisplay = inventoryToDisplay.getAllItems();
        }
        else
        {
            if(filterIsSlot == true)
            {
                itemsToDisplay = inventoryToDisplay.getItemsBySlot((Inventory.EquipSlot)filterCategory);
            }
            else
            {
                itemsToDisplay = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
            }
        }

        Util.InsertionSort(itemsToDisplay, GuiInventory.CompareItems);

        

        int ctr = 0;

                
        foreach(ItemInstance item in itemsToDisplay)
        {
            if(item.hasGuiPrefab())
            {
                SimpleGUIElement elem = getNextQuad();
                elem.containerOrder = ctr;
                elem.useAutoLayout = true;
                elem.stopAnimation();
                setItemInfo(elem, item);
                ctr++;
            }
        }

        myContainer.layout();
        onRefreshContents();
    }

    protected void refreshKarma()
    {
        if(elemKarma != null)
        {
            elemKarma.getTextElement().setText("Karma: "+getKarma());
            elemKarma.show(false);
        }
    }


	/// <summary>
	/// Karma lives in PlayerPrefs under PROP_KARMA with 0 as the default, so every caller sees the
	/// same value and it persists between sessions.
	/// </summary>
	public static int getKarma()
	{
		return PlayerPrefs.GetInt(MyGameMgr.PROP_KARMA, 0);
	}
	/// <summary>
	/// Read-modify-write followed by an immediate PlayerPrefs.Save; a negative amt subtracts, so
	/// 500 then modifyKarma(-300) stores 200. No floor is applied here, so callers check the
	/// balance first.
	/// </summary>
	public static void modifyKarma(int amt)
	{
		int karma = getKarma();
		karma+=amt;
		PlayerPrefs.SetInt(MyGameMgr.PROP_KARMA, karma);
		PlayerPrefs.Save();
	}


    public override void onRefreshContents()
    {

    }

    /// <summary>
    /// Lerps the element from white toward red by Mathf.PingPong on real time, which rises from 0
    /// to 1 over one second and falls back; the loop stops after one second of SimpleGUI's real
    /// delta time or once the element is disabled.
    /// </summary>
    protected IEnumerator doFlash(SimpleGUIMesh elemFlash)
    {
        print("***********running doFlash");
        float duration = 1f;
        bool done = false;
        float elapsed = 0.0f;
        while(!done)
        {
            elapsed+=SimpleGUI.instance.timeDeltaReal;
            if(elemFlash.isEnabled == false)
            {
                done = true;
            }
            else if(elapsed > duration)
            {
                done = true;
            }
            else
            {
                elemFlash.setColor(Color.Lerp (Color.white, Color.red, Mathf.PingPong (Time.realtimeSinceStartup, 1.0f)));
                elemFlash.updateColors();
            }
            
            yield return null;
            elemFlash.setColor(Color.white);
            elemFlash.updateColors();
        }
    }


}
