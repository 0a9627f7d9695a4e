/*
 * Shows one inventory's contents beside the player's unequipped backpack items and moves whole
 * stacks, or all of the gold, between the two. Selecting in either list clears the other, so one
 * current selection drives the item info panel and the single Take or Put button. Take copies each
 * unit into the player's inventory, flagging copies stolen when configured to, then removes the
 * source entry and rebuilds the backpack list. Put does the reverse and rebuilds the loot list.
 * configure sets the title and the stolen flag that later Take actions read, and a witnessed theft
 * closes the screen and raises the crime event.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryLoot : GuiInventory
{
    /// <summary>
    /// Static handle assigned in Awake; it holds whichever GuiInventoryLoot woke last.
    /// </summary>
    public static GuiInventoryLoot instanceLoot;
    public SimpleText txtTitle;
    /// <summary>
    /// When set, each item taken gets isStolen set, and a take with a crime witness faction present
    /// triggers the crime path in onEvent.
    /// </summary>
    public bool itemsTakenAreStolen;

    public AudioClip clipCoins;
    public SimpleGUIContainer containerBackpack;

    public SimpleGUIElement btnTake;
    public SimpleGUIElement btnPut;
    /// <summary>
    /// True when the current selection came from the backpack list; onUpdateActionContainer uses it
    /// to offer Put instead of Take.
    /// </summary>
    protected bool isSelectionBackpack;
    protected GameActor pickPocketTarget;

    protected SimpleGUIContainer currentContainer;

    private void Awake()
    {
        instanceLoot = this;

        // Adds an AudioSource only when none is present, so Awake does not add a second one.
        if(gameObject.GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent(typeof(AudioSource));
        }
    }

    public override void onInit()
    {
        // Makes this screen the backpack list's listener, which routes its selection changes into
        // selectionChanged.
        containerBackpack.setContainerListener(this);
    }

    /// <summary>
    /// Stores the stolen flag read by later Take actions and sets the title; the pick-pocket target
    /// is only stored here.
    /// </summary>
    public void configure(string title, GameActor pickPocketTarget, bool itemsTakenAreStolen)
    {
        this.pickPocketTarget = pickPocketTarget;
        this.itemsTakenAreStolen = itemsTakenAreStolen;

        txtTitle.setText(title);
    }

    public override void selectionChanged(SimpleGUIContainer container)
    {
        print("GuiLoot "+container.gameObject.name+ " selection changed to index: "+container.getSelectionIndex());

        // Dispatches by which list fired: myContainer is the loot side, and any other container is
        // treated as the backpack.
        if(container == myContainer)
        {
            selectionChangedLootContainer();
        }
        else
        {
            selectionChangedBackpack();
        }

        // A new selection dismisses any open confirm dialog so it does not stay up over a
        // different selection.
        if(GuiConfirmDialog.instance.isDialogEnabled() == true)
        {
            GuiConfirmDialog.instance.hide();
        }

        // Both lists empty means nothing is selected: drop currentSelection, hide the info panel
        // and remove the action buttons.
        if(myContainer.getSelection() == null && containerBackpack.getSelection()== null)
        {
            currentSelection = null;
            hideItemInfo();
            actionContainer.clearChildren(true, SimpleGUI.instance.transform);   
        }
    }

    protected void selectionChangedBackpack()
    {
        SimpleGUIElement nextSelection = containerBackpack.getSelection();
        // Returns on null so a list that just lost its selection, for example through
        // clearSelection from the other handler, does not wipe the selection made in the other
        // list.
        if(nextSelection == null)
        {
            return;
        }

        isSelectionBackpack = true;
        // Clears the loot list so the two lists hold at most one selection between them.
        myContainer.clearSelection();
        currentSelection = nextSelection;
        onSelect();
    }

    protected void selectionChangedLootContainer()
    {
        SimpleGUIElement nextSelection = myContainer.getSelection();
        if(nextSelection == null)
        {
            return;
        }

        isSelectionBackpack = false;
        // Mirror of the backpack case: clears the backpack list and marks the selection as coming
        // from the loot side.
        containerBackpack.clearSelection();
        currentSelection = nextSelection;
        onSelect();
    }


    protected override void onSelect()
    {
        print("selection changed");


        filterContainer.show(true);

        if(currentSelection == null)
        {
            hideItemInfo();
            return;
        }

        // Removes the previous Take or Put button before showItemSummary adds the right one.
        actionContainer.clearChildren(true, SimpleGUI.instance.transform);

        // A null data object marks the gold entry, which refreshContentsLoot creates without
        // calling setDataObject.
        ItemInstance item = (ItemInstance)currentSelection.getDataObject();
        showItemSummary(item);
    }

    public virtual void showItemSummary(ItemInstance item)
    {
        // Items show their details; the null case is the gold entry, whose amount is read from the
        // element's elemInt.
        if(item != null)
        {
            print("showItemSummary item ID: "+item.def.id);
            showItemInfo(item);
        }
        else
        {
            showGoldInfo(currentSelection.elemInt);
        }

        playSelectSound();

        onUpdateActionContainer(item);
        actionContainer.show(false);
        actionContainer.layout();

        // Places the button row directly under the lowest element of the item info panel, keeping
        // its current left edge.
        actionContainer.setPositionScreenAbsolute(new Vector2(actionContainer.r.left, ItemInfoPanel.instance.getBottomElement().r.bottom));

        int actionChildCount = actionContainer.getChildren().Count;
        if(actionChildCount > 0)
        {
        }

    }
    

    protected virtual void onUpdateActionContainer(ItemInstance item)
    {

        // The button offered depends only on which list the selection came from.
        if(isSelectionBackpack == true)
        {
            actionContainer.addChildElement(btnPut);
        }
        else
        {
            actionContainer.addChildElement(btnTake);
        }
    }


    public void playCoinsSound()
    {
        SoundPoolMgr.instance.playClip(this.gameObject, clipCoins);
    }

    public void playTakeSound()
    {
        SoundPoolMgr.instance.playClip(this.gameObject, MyGameMgr.getInstance().clipTake);
    }

    public override void onEvent(SimpleGUIElement elem)
    {
        if(elem.elemData1 == "TakeItem")
        {
            // The gold entry has no data object, so a null item means take all the gold: it is
            // added to the player's gold and zeroed in the source inventory.
            ItemInstance selectedItem = (ItemInstance)currentSelection.getDataObject();
            if(selectedItem == null)
            {
                PlayerInterface.instance.currentActor.inventory.modifyGold(inventoryToDisplay.getGold());
                inventoryToDisplay.setGold(0);
                playCoinsSound();
            }
            else
            {
                // Copies the stack one unit at a time, each a fresh instance of the same def with
                // the source's enchantments, so a quantity of 3 makes three addItemInstance calls.
                // The |= keeps an item already marked stolen marked even when this screen is not
                // flagged.
                for(int i=0; i<selectedItem.currentQuantity; i++)
                {
                    ItemInstance item = PlayerInterface.instance.currentActor.inventory.addItemInstance(selectedItem.def);
                    item.cloneEnchantments(selectedItem);
                    item.isStolen |= itemsTakenAreStolen;
                }

                // The source stack is removed only after all of its copies exist.
                inventoryToDisplay.removeItemInstance(selectedItem);
                playTakeSound();
            }

            // Reselects the old index after the element is removed, which points at whatever entry
            // now occupies that position.
            int selectionIndex = myContainer.getSelectionIndex();
            removeElement(myContainer, currentSelection);
            myContainer.setSelection(selectionIndex);

            // Only the backpack list is rebuilt; the loot list was changed in place by
            // removeElement.
            refreshContentsBackpack();

            // A theft the law sees closes the screen for the arrest.
            if(itemsTakenAreStolen && FactionMgr.instance.findCrimeWitnessFaction() != FactionMgr.FactionId.NONE)
            {
                // Closes the screen and resumes the game before the crime event is raised for the
                // player's actor.
                closeLootGui();
                GameEventMgr.onCrime(PlayerInterface.instance.currentActor);
            }
        }
        else if(elem.elemData1 == "PutItem")
        {
            // Only items can be put; the backpack list has no gold entry.
            ItemInstance selectedItem = (ItemInstance)currentSelection.getDataObject();
            if(selectedItem != null)
            {
                // Copies carry enchantments, but the put side sets no stolen flag.
                for(int i=0; i<selectedItem.currentQuantity; i++)
                {
                    ItemInstance item = inventoryToDisplay.addItemInstance(selectedItem.def);
                    item.cloneEnchantments(selectedItem);
                }
                

                // The backpack element is removed and the loot list rebuilt before the player's
                // stack leaves their inventory.
                int selectionIndex = containerBackpack.getSelectionIndex();
                removeElement(containerBackpack, currentSelection);
                containerBackpack.setSelection(selectionIndex);
                refreshContentsLoot();

                PlayerInterface.instance.currentActor.inventory.removeItemInstance(selectedItem);
                playTakeSound();
            }
        }

        
    }

    protected bool checkPickpocketDetected(int numChecks)
    {
        return false;
    }



    /// <summary>
    /// Each show starts unfiltered with filter category -1, on the loot list, and rebuilds both
    /// lists.
    /// </summary>
    public override void preShowContents(SimpleGUIContainer container)
    {
        configFilterTarget();
        setFilterCategory(-1);
        currentContainer = myContainer;
        refreshContents();
    }

    /// <summary>
    /// Stops the highlighted element's animation and drops the selection so the next show starts
    /// with none.
    /// </summary>
    public override void preHideContents(SimpleGUIContainer container)
    {
        if(currentSelection != null)
        {
            currentSelection.stopAnimation();
            currentSelection = null;
        }
    }


    public override void postShowContents(SimpleGUIContainer container)
    {
    }

    public override void refreshContents()
    {
        refreshContentsLoot();
        refreshContentsBackpack();

        onRefreshContents();
    }
    protected void refreshContentsLoot()
    {
        myContainer.clearSelection();

        refreshGold();
        refreshPlayerWeight();
        filterContainer.show(false);
        updateActiveFilterElement();
        reset();


        List<ItemInstance> itemsToDisplay = null;

        // A negative filterCategory shows everything; otherwise filterIsSlot decides whether the
        // number is read as an EquipSlot or an ItemCategory.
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

        // The list is sorted before numbering, so containerOrder follows the sort order.
        Util.InsertionSort(itemsToDisplay, GuiInventory.CompareItems);
        
        int ctr = 0;

        // Gold, when there is any, is listed first at order 0 with no data object and items
        // follow; with 50 gold and two displayable items the orders are 0, 1 and 2.
        if(inventoryToDisplay.getGold() > 0)
        {
            SimpleQuad quadElem = getNextQuad();
            updateItemLabel(quadElem);
            quadElem.show(true);
            quadElem.containerOrder = ctr;
            quadElem.useAutoLayout = true;
            quadElem.stopAnimation();
            setGoldInfo(quadElem, inventoryToDisplay.getGold());
            ctr++;            
        }   
        

        
        foreach(ItemInstance item in itemsToDisplay)
        {
            // Items without a GUI prefab are skipped and take no order number, so the numbering
            // has no gaps.
            if(item.hasGuiPrefab())
            {
                SimpleQuad quadElem = getNextQuad();
                updateItemLabel(quadElem);
                quadElem.show(true);
                quadElem.containerOrder = ctr;
                quadElem.useAutoLayout = true;
                quadElem.stopAnimation();
                quadElem.setDataObject(item);
                setItemInfo(quadElem, item);
                ctr++;
            }
        }

        myContainer.layout();
    }    
    protected void refreshContentsBackpack()
    {
        containerBackpack.clearSelection();

        refreshGold();
        refreshPlayerWeight();
        filterContainer.show(false);
        updateActiveFilterElement();
        resetBackpack();

        List<ItemInstance> itemsToDisplay = null;

        // The backpack lists only unequipped items, and its filter here reads the number as an
        // ItemCategory in every case, even when the loot side filters by slot.
        if(filterCategory < 0)
        {
            itemsToDisplay = PlayerInterface.instance.currentActor.inventory.getUnequippedItems();
        }
        else
        {
            itemsToDisplay = PlayerInterface.instance.currentActor.inventory.getUnequippedItemsByCategory((ItemDef.ItemCategory)filterCategory);
        }

        // Uses the player-side comparer rather than the one used for the loot list.
        Util.InsertionSort(itemsToDisplay, GuiInventory.CompareItemsPlayer);
        
        int ctr = 0;

        foreach(ItemInstance item in itemsToDisplay)
        {
            if(item.hasGuiPrefab())
            {
                // Draws from the backpack list's own pool, which resetBackpack released
                // beforehand.
                SimpleQuad quadElem = (SimpleQuad)containerBackpack.getGuiPoolElement();
                updateItemLabel(quadElem);
                quadElem.show(true);
                quadElem.containerOrder = ctr;
                quadElem.useAutoLayout = true;
                quadElem.stopAnimation();
                quadElem.setDataObject(item);
                setItemInfo(quadElem, item);
                ctr++;
            }
        }

        containerBackpack.layout();
    }
    protected void resetBackpack()
    {
        // Clears each pooled quad's button state before the pool is reset, so reused quads start
        // cleared.
        List<ObjectPoolEntry> listObjs = containerBackpack.getGuiObjectPool();

        foreach(ObjectPoolEntry entry in listObjs)
        {
            SimpleQuad objCast = entry.obj.GetComponent<SimpleQuad>();        
            clearSimpleButton(objCast);
        }
        containerBackpack.resetGuiPool();
    }

    public override void onRefreshContents()
    {

    }

    protected void closeLootGui()
    {
        // Returns to the in-game GUI and resumes the game only if it is paused.
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
        
        if(GameMgr.instance.isGamePaused() == true)
        {
            GameMgr.instance.unpauseGame();
        }
    }

}
