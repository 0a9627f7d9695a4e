/*
 * Shows the player's quests as a list of pooled quads and, when one is picked, fills two text
 * panels with that quest's steps and goals. The container calls preShowContents before showing,
 * which rebuilds the list from the quest manager in sorted order. selectionChanged stores the
 * picked element, and onSelect reads the QuestInstance attached to it as its data object. Button
 * events act on the stored selection through the quest id each quad carries in elemData1, and the
 * list is rebuilt after tracking or abandoning.
 */
using UnityEngine;
using Vectrosity;

public class GuiQuestList : SimpleEventHandler, ContainerListener
{
	public Material mat;
	public SimpleText txtQuestSteps;
	public SimpleText txtGoals;
	
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	protected int nextObjectIndex;
	
	void Awake () {
		// Registering as the container's listener is what routes the show, hide and selection
		// callbacks below to this panel.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{
		refreshDisplay();
	}
	
	public void postShowContents(SimpleGUIContainer container)
	{
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
	}
	
	public void selectionChanged(SimpleGUIContainer container)
	{
		print("quest list selection changed");
		currentSelection = container.getSelection();
		onSelect();
	}
	
	protected virtual void onSelect()
	{
		if(currentSelection != null)
		{
			print("onSelect: " + currentSelection.gameObject.name);
			// The cast relies on refreshDisplay having attached a QuestInstance to every quad it
			// hands out.
			QuestInstance quest = (QuestInstance)currentSelection.getDataObject();
			txtQuestSteps.setText(quest.getStepsText());
			// The steps text's parent container is laid out again after its text changes.
			SimpleGUIContainer stepsContainer = (SimpleGUIContainer)txtQuestSteps.getParent();
			stepsContainer.layout();
			
			// Goal text priority: a completed quest first, then a final step whose conditions are
			// met, and otherwise the current step's goals.
			if(quest.isComplete)
			{
				txtGoals.setText("[Quest Complete]");
			}
			else if(quest.isAtEndingStep() && quest.getCurrentStep().isConditionsMet())
			{
				txtGoals.setText("[Ready to Complete]");
			}
			else
			{
				string goalsText = quest.getCurrentStepGoals();
				// A goals string of length 0 or 1 counts as empty, so the text is cleared instead
				// of showing the heading.
				if(goalsText.Length > 1)
				{
					txtGoals.setText("Current Goals: \n\n" + quest.getCurrentStepGoals());
				}
				else
				{
					txtGoals.setText(string.Empty);
				}
			}
			
			myContainer.setActiveChild(currentSelection, false);
		}
		else
		{
			print("onSelect: null");
			txtQuestSteps.setText(string.Empty);
			txtGoals.setText(string.Empty);
		}
	}
	
	public SimpleGUIElement getCurrentSelection()
	{
		return currentSelection;
	}
	
	/// <summary>
	/// Returns every pooled quad and then takes one quad per quest, so quads left over from a
	/// longer earlier list are not reused; three quests get containerOrder 0, 1 and 2 in sorted
	/// order.
	/// </summary>
	public void refreshDisplay()
	{
		reset();
		
		System.Collections.Generic.List<QuestInstance> activeQuests = PlayerDataMgr.instance.questMgr.getQuests();		
		// Sorting happens before quads are handed out, so containerOrder follows
		// QuestMgr.CompareQuests.
		Util.InsertionSort(activeQuests, QuestMgr.CompareQuests);
		
		print("current Quest Count: " + activeQuests.Count);
		int containerOrder = 0;
		foreach(QuestInstance quest in activeQuests)
		{
			print("QuestId: " + quest.def.id);
			SimpleQuad quad = getNextQuad();
			// elemData1 holds the quest id that onEvent later passes to trackQuest and
			// abandonQuest.
			quad.elemData1 = quest.def.id;
			quad.setDataObject(quest);
			quad.containerOrder = containerOrder;
			// A completed quest is labelled "[Complete]" even if it is also the tracked one.
			if(quest.isComplete)
			{
				quad.setLabelText(quest.getSummary() + " \n[Complete]");
			}
			else if(PlayerDataMgr.instance.questMgr.getTrackedQuestId() == quest.def.id)
			{
				quad.setLabelText(quest.getSummary() + " \n[Tracking]");
			}
			else
			{
				quad.setLabelText(quest.getSummary());
			}
			
			containerOrder++;
		}
		myContainer.layout();
	}
	
	protected SimpleQuad getNextQuad()
	{
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}
	
	protected void reset()
	{
		myContainer.resetGuiPool();
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
		
		print("GuiQuestList event: " + elem.elemData1);

		// Every handled command acts on the selected quest, so all events are ignored while
		// nothing is selected.
		if(getCurrentSelection() == null)
		{
			print("Selection is null, return");
			return;
		}


		if(elem.elemData1 == "TrackQuest")
		{
			print("TrackQuest: " + getCurrentSelection().elemData1);
			// A false result from trackQuest is reported to the player as an attempt to track a
			// completed quest.
			if(PlayerDataMgr.instance.questMgr.trackQuest(getCurrentSelection().elemData1))
			{
				refreshDisplay();
			}
			else
			{
				MyGameMgr.getInstance().showMessage("Cannot track a completed quest.");
			}
		}
		else if(elem.elemData1 == "AbandonQuest")
		{
		}
		else if(elem.elemData1 == "AbandonQuestConfirm")
		{
			print("AbandonQuestConfirm: " + getCurrentSelection().elemData1);
			PlayerDataMgr.instance.questMgr.abandonQuest(getCurrentSelection().elemData1);
			// The list is rebuilt and the selection cleared, then onSelect takes its null branch
			// and empties both text panels.
			refreshDisplay();
			currentSelection = null;
			onSelect();
		}
	}

}
