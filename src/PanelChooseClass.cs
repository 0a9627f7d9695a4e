/*
 * Drives the class-choice step of character creation. Before the container shows, it lists the
 * classes offered for the main actor's current model, one pooled quad each with its CharClassDef
 * attached. Selecting a quad shows the class description. "Next" with a selection stores the class
 * id, replaces the actor's talent groups with the class's ability groups, sets starting
 * attributes, and then moves to customization, lighting and zooming to the face view. "Prev"
 * returns to race choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelChooseClass : SimpleEventHandler, ContainerListener {

    public SimpleText txtDesc;

	// EventHandler data, form can read these variables when form fires event
	// ======================================================================
	protected SimpleGUIElement currentSelection;
	// ======================================================================

	// cache container for faster processing
	protected SimpleGUIContainer		myContainer;

    void Start() {
		// Without a container the listener is never registered and the panel gets no show or
		// selection callbacks.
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

		print("class selection changed");
        currentSelection = container.getSelection();
        onSelect();
    }

	protected virtual void onSelect() {
		
		if (currentSelection != null) {
			print("onSelect: " + currentSelection.gameObject.name);
			// The cast relies on refreshDisplay having attached a CharClassDef to every quad.
			CharClassDef classDef = (CharClassDef)currentSelection.getDataObject();
            txtDesc.setText(classDef.getTextDesc());
			myContainer.setActiveChild(currentSelection, false);
		}
		else {
			print("onSelect: null");
			txtDesc.setText(string.Empty);
		}
	}

	public SimpleGUIElement getCurrentSelection() {
		return currentSelection;
	}

    public void refreshDisplay() {
		reset();

        // Each quad stores the class id in elemData1, which "Next" later copies to classId.
        List<CharClassDef> classDefs = ClassDefMgr.getCharClasses(PlayerDataMgr.instance.mainActor.modelId);
        // ord gives each class its list position for layout, starting at 0.
        int ord = 0;
        foreach (CharClassDef classDef in classDefs) {
            SimpleQuad quad = getNextQuad();
            quad.elemData1 = classDef.id;
            quad.setDataObject(classDef);
			quad.containerOrder = ord;
            quad.setLabelText(classDef.id);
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
        print("ChooseClass event: " + elem.elemData1);
		// Only logged here; the "Next" case below checks again and stops.
		if (getCurrentSelection() == null) {
			print("Selection is null");
		}

        switch (elem.elemData1) {
            case "Next":
                // Without a selection "Next" leaves the panel as it is and changes nothing on the
                // actor.
                if (getCurrentSelection() == null) {
                    break;
                }

                // The id comes from the quad's elemData1, set in refreshDisplay.
                PlayerDataMgr.instance.mainActor.classId = getCurrentSelection().elemData1;

                // add abilities for newly selected class
                PlayerDataMgr.instance.mainActor.listTalentGroupIds.Clear();
                PlayerDataMgr.instance.mainActor.listTalentGroupIds.AddRange(ClassDefMgr.getCharClassDef(PlayerDataMgr.instance.mainActor.classId).abilityGroups);

                // Must follow the classId assignment, since configStartingAttributes branches on
                // it.
                configStartingAttributes();

				SimpleGUI.instance.showOnlyElementsWithTag("GuiCustomize");
                // The face view is found by object name; its child light is switched on for the
                // close-up and switched off again by PanelCustomize.
                GameObject view = GameObject.Find("ViewCreateCharacter4");
                view.GetComponentInChildren<Light>().enabled = true;
                // Moves the main camera to the face view with the ZoomToFace animation.
                GameUtil.createAnimation("ZoomToFace", 2f, CameraMgr.instance.camMain.gameObject, view, true);
                break;
            case "Prev":
				SimpleGUI.instance.showOnlyElementsWithTag("GuiChooseRace");
				break;
		}
	}

    /// <summary>
    /// Sets the five base attributes by exact, case-sensitive class id; any other id leaves them
    /// unchanged. Each listed class sums to 58, for example Warrior 15+10+13+10+10 and Mage
    /// 10+10+10+15+13.
    /// </summary>
    protected void configStartingAttributes() {
        if (PlayerDataMgr.instance.mainActor.classId == "Warrior") {
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).setBase(15f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.AGILITY).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.ENDURANCE).setBase(13f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.INTELLECT).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.SPIRIT).setBase(10f);
        }
        else if (PlayerDataMgr.instance.mainActor.classId == "Ranger") {
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.AGILITY).setBase(15f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.ENDURANCE).setBase(12f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.INTELLECT).setBase(11f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.SPIRIT).setBase(10f);
        }
        else if (PlayerDataMgr.instance.mainActor.classId == "Rogue") {
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).setBase(14f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.AGILITY).setBase(14f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.ENDURANCE).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.INTELLECT).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.SPIRIT).setBase(10f);
        }
        else if (PlayerDataMgr.instance.mainActor.classId == "Mage") {
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.AGILITY).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.ENDURANCE).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.INTELLECT).setBase(15f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.SPIRIT).setBase(13f);
        }
        else if (PlayerDataMgr.instance.mainActor.classId == "Paladin") {
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).setBase(14f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.AGILITY).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.ENDURANCE).setBase(12f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.INTELLECT).setBase(10f);
            PlayerDataMgr.instance.mainActor.attMgr.getAttribute(Attribute.AttributeId.SPIRIT).setBase(12f);
        }
    }
}
