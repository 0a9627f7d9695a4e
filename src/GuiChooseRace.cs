/*
 * Defines the playable races as a fixed list and drives the race-choice step of character
 * creation. Before the container shows, one pooled quad is filled per race. Selecting a quad shows
 * its description and sets the main actor's model to that race's model. "Next" moves to class
 * choice, whose class list is looked up by the model chosen here; "Prev" does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// id doubles as each quad's label and elemData1; modelName is copied into the actor's model fields
/// on selection.
/// </summary>
public class RaceInfo {
    public string id;
    public string modelName;
    public string desc;

    public RaceInfo(string id, string modelName, string desc) {
        this.id = id;
        this.modelName = modelName;
        this.desc = desc;
    }

    /// <summary>
    /// Builds a new list on every call, in the order the races are displayed.
    /// </summary>
    static public List<RaceInfo> getAvailablePlayerRaces() {
        return new List<RaceInfo>() {
           new RaceInfo("Human Male", "humanMale", "The adaptable humans are the most common race within the Kingdom of Aralon."),
           new RaceInfo("Human Female", "humanFemale", "The adaptable humans are the most common race within the Kingdom of Aralon."),
           new RaceInfo("Half-Elf Male", "elfMale", "The blood of elves runs thin within Aralon, but there are still some who are descended from that strong-willed, ancient race."),
           new RaceInfo("Half-Elf Female", "elfFemale", "The blood of elves runs thin within Aralon, but there are still some who are descended from that strong-willed, ancient race."),
           new RaceInfo("Troll", "trollMale", "The trolls of Aralon continue to thrive, relying on their natural strength and fortitude."),
        };
    }
}

/// <summary>
/// Race-choice panel; the selection is kept in currentSelection and applied to the main actor
/// immediately, not on "Next".
/// </summary>
public class PanelChooseRace : SimpleEventHandler, ContainerListener {
    public SimpleText txtDesc;

	// EventHandler data, form can read these variables when form fires event
	// ======================================================================
	protected SimpleGUIElement currentSelection;
	// ======================================================================

	// cache container for faster processing
	protected SimpleGUIContainer		myContainer;

    void Start () {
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

		print("race selection changed");
        // Caches the container's selection so onSelect and onEvent read the same element.
        currentSelection = container.getSelection();
        onSelect();
    }

	protected virtual void onSelect() {
		
		if (currentSelection != null) {
			print("onSelect: " + currentSelection.gameObject.name);
			// The cast relies on refreshDisplay having attached a RaceInfo to every quad with
			// setDataObject.
			RaceInfo raceInfo = (RaceInfo)currentSelection.getDataObject();
            txtDesc.setText(raceInfo.desc);

            // Both the default and the current model id are set, so a later class lookup by
            // modelId sees the new race.
            PlayerDataMgr.instance.mainActor.defaultModelId = raceInfo.modelName;
            PlayerDataMgr.instance.mainActor.modelId = raceInfo.modelName;

            myContainer.setActiveChild(currentSelection, false);
		}
		else {
			print("onSelect: null");
			// With no selection the description is cleared; the actor's model stays as last
			// chosen.
			txtDesc.setText(string.Empty);
        }
	}

	public SimpleGUIElement getCurrentSelection() {
		return currentSelection;
	}

    public void refreshDisplay() {
		reset();

        List<RaceInfo> races = RaceInfo.getAvailablePlayerRaces();
        int ord = 0;
        foreach (RaceInfo race in races) {
            SimpleQuad quad = getNextQuad();
            quad.elemData1 = race.id;
            // The RaceInfo attached here is what onSelect casts back when this quad is selected.
            quad.setDataObject(race);
			quad.containerOrder = ord;
            quad.setLabelText(race.id);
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
        print("ChooseRace event: " + elem.elemData1);
		// A missing selection is only logged; "Next" still moves on.
		if (getCurrentSelection() == null) {
			print("Selection is null");
		}

        switch (elem.elemData1) {
            case "Next":
				SimpleGUI.instance.showOnlyElementsWithTag("GuiChooseClass");
				break;
            case "Prev":
                break;
		}
	}
}
