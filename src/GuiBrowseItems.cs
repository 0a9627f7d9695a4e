/*
 * Lists every item definition as an icon quad in a pooled container, sorted by name, and lets the
 * player add the selected item to the main actor's inventory. The listing is rebuilt each time the
 * container is about to show. The Take button is visible only while something is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiBrowseItems : SimpleEventHandler, ContainerListener {

    public SimpleGUIElement		elemBtnTake;

    // cache container for faster processing
    protected SimpleGUIContainer		myContainer;

    void Awake() {
        // Registers as listener so the container's show and selection callbacks reach this panel;
        // without a container none of them fire.
        myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
        }
    }

    public void preShowContents(SimpleGUIContainer container) {
        refreshDisplay();
    }

    public void postShowContents(SimpleGUIContainer container) {

    }

    public void preHideContents(SimpleGUIContainer container) {
    }

    public void selectionChanged(SimpleGUIContainer container) {
        if (container.getSelection() != null) {
            elemBtnTake.show(true);
        } else {
            elemBtnTake.hide(true);
        }
    }

    /// <summary>
    /// Orders item definitions by name with string.CompareTo, which is culture-aware, for the
    /// insertion sort below.
    /// </summary>
    public static int CompareItems(ItemDef def1, ItemDef def2) {
        return def1.name.CompareTo(def2.name);
    }

    public void refreshDisplay() {
        reset();

        // containerOrder follows sorted position, so the alphabetically first item gets 0, the
        // next 1, and so on for layout.
        int ord = 0;
        List<ItemDef> items = ItemDefMgr.getAll();
        Util.InsertionSort<ItemDef>(items, CompareItems);
        foreach (ItemDef def in items) {
            SimpleQuad quad = getNextQuad();
            quad.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
            // The item id stored here is what onEvent later uses to look the definition up again.
            quad.elemData1 = def.id;
            quad.containerOrder = ord;
            quad.setLabelText(def.name);
            ord++;
        }
        myContainer.layout();
    }

    protected SimpleQuad getNextQuad() {
        return (SimpleQuad)myContainer.getGuiPoolElement();
    }

    protected void reset() {
        myContainer.resetGuiPool();
    }

    // GUI element event handling
    // ==========================
    public override void onEvent(SimpleGUIElement elem) {
        // Take does nothing without a selection; each press adds one instance of the selected
        // definition.
        if (elem.elemData1 == "TakeItem" && myContainer.getSelection() != null) {
            ItemDef def = ItemDefMgr.getItemDef(myContainer.getSelection().elemData1);
            PlayerDataMgr.instance.mainActor.inventory.addItemInstance(def);
            MyGameMgr.getInstance().showMessage(def.name + " added");
        }
    }
}
