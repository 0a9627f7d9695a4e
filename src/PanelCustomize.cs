/*
 * Handles navigation for the customize step; its display and selection hooks are empty and only
 * the two buttons act. "Next" goes to naming and "Prev" to class choice. Both animate the camera
 * back to the full view and switch off the face light that PanelChooseClass turned on.
 */
using UnityEngine;

public class PanelCustomize : SimpleEventHandler, ContainerListener {

	// cache container for faster processing
	protected SimpleGUIContainer		myContainer;
    public SimpleText	txtDesc;

	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
        }
    }

	public void preShowContents(SimpleGUIContainer container) {
		// refreshDisplay is empty, so showing the panel fills nothing.
		refreshDisplay();
	}

	public void postShowContents(SimpleGUIContainer container) {

	}

    public void preHideContents(SimpleGUIContainer container) {
    }

    public void selectionChanged(SimpleGUIContainer container) {
    }

	protected virtual void onSelect() {
	}

    public void refreshDisplay() {
	}

    // GUI element event handling
    // ==========================
    public override void onEvent(SimpleGUIElement elem) {
        switch (elem.elemData1) {
            case "Next":
				SimpleGUI.instance.showOnlyElementsWithTag("GuiChooseName");
                // ZoomToFull moves the main camera to the full-view object found by name.
                GameUtil.createAnimation("ZoomToFull", 2f, CameraMgr.instance.camMain.gameObject, GameObject.Find("ViewCreateCharacter3"), true);
                GameObject view = GameObject.Find("ViewCreateCharacter4");
                view.GetComponentInChildren<Light>().enabled = false;  // turn off face light
                break;
            case "Prev":
                SimpleGUI.instance.showOnlyElementsWithTag("GuiChooseClass");
                GameUtil.createAnimation("ZoomToFull", 2f, CameraMgr.instance.camMain.gameObject, GameObject.Find("ViewCreateCharacter3"), true);
                // A new name is needed because switch sections share one scope in C#, so "view"
                // cannot be declared twice.
                GameObject view2 = GameObject.Find("ViewCreateCharacter4");
                view2.GetComponentInChildren<Light>().enabled = false;  // turn off face light
                break;
		}
	}
}
