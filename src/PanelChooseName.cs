/*
 * Drives the naming step of character creation. A keyboard-input button feeds onKeyboardInput,
 * which shows the typed name, or "Player" when Util.isValid rejects it. "Done" copies the shown
 * text to the main actor's name, applies debug grants for "godmode", hides the GUI and sets
 * EvtWaitForGuiCustomize.isCustomizeDone. "Prev" goes back to customization and zooms to the face
 * again.
 */
using UnityEngine;

public class PanelChooseName : SimpleEventHandler, ContainerListener {
    public SimpleGUIElement elemEnterName;

	// cache container for faster processing
	protected SimpleGUIContainer		myContainer;

	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
        }

        BtnKeyboardInput kbBtn = elemEnterName.gameObject.GetComponent<BtnKeyboardInput>();
        // The enter-name element must carry a BtnKeyboardInput; its handler is pointed at
        // onKeyboardInput.
        kbBtn.handler = new KeyboardInputHandler(onKeyboardInput);
        kbBtn.textInput = "PlayerName";
    }

    public void preShowContents(SimpleGUIContainer container) {
    }

    public void postShowContents(SimpleGUIContainer container) {
    }

    public void preHideContents(SimpleGUIContainer container) {
    }

    public void selectionChanged(SimpleGUIContainer container) {
    }

    public void onKeyboardInput(string txt) {
        string n = txt;
        // Any input that fails Util.isValid is replaced by the default name before display.
        if (!Util.isValid(n)) {
            n = "Player";
        }

        elemEnterName.getTextElement().setText(n);
    }

    // GUI element event handling
    // ==========================
    public override void onEvent(SimpleGUIElement elem) {
        print("ChooseName event: " + elem.elemData1);

        switch (elem.elemData1) {
            case "Done":

                // set actor name
                PlayerDataMgr.instance.mainActor.name = elemEnterName.getTextElement().text;

                // hack for godmode
                if (PlayerDataMgr.instance.mainActor.name == "godmode") {
                    // Only the exact, case-sensitive name "godmode" grants the Debug talent group,
                    // 100 talent points, 30 attribute points and 20000 gold.
                    PlayerDataMgr.instance.mainActor.listTalentGroupIds.Add("Debug");
                    PlayerDataMgr.instance.mainActor.talentMgr.talentPointsToSpend = 100;
                    PlayerDataMgr.instance.mainActor.attMgr.attributePointsToSpend = 30;
                    PlayerDataMgr.instance.mainActor.inventory.setGold(20000);
                }

                // Hides everything; the isCustomizeDone flag is set right after.
                SimpleGUI.instance.hideAllElements(false);
                EvtWaitForGuiCustomize.isCustomizeDone = true;
                break;
            case "Prev":
                SimpleGUI.instance.showOnlyElementsWithTag("GuiCustomize");

                // Same face light and ZoomToFace move that PanelChooseClass uses on "Next", so
                // returning here restores the close-up.
                GameObject view = GameObject.Find("ViewCreateCharacter4");
                view.GetComponentInChildren<Light>().enabled = true;
                GameUtil.createAnimation("ZoomToFace", 2f, CameraMgr.instance.camMain.gameObject, view, true);
                break;
		}
	}
}
