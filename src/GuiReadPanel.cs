/*
 * Shows a journal entry one page at a time. setJournalEntryId picks the entry and records a
 * "Read_" achievement for it. preShowContents builds one quad per page of that entry's definition,
 * and every selection change puts the selected page's text into txt. postShowContents selects the
 * first page when nothing is selected, so the panel opens on a page.
 */
using UnityEngine;

public class GuiReadPanel :  SimpleEventHandler, ContainerListener
{
	public static GuiReadPanel instance;
	public SimpleText txt;
	
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	protected string journalEntryId;
	
	void Start () {
		instance = this;
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{
		refreshContents();
		txt.setTextColor(Color.black);
	}
	
	public void postShowContents(SimpleGUIContainer container)
	{
		if(container.getSelection() == null)
		{
			container.setSelection(0);
		}
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
	}
	
	public void setJournalEntryId(string id)
	{
		journalEntryId = id;
		// The achievement id is the entry id with a "Read_" prefix, ensured each time an entry is
		// set.
		PlayerDataMgr.instance.achievementMgr.ensureAchievement("Read_" + journalEntryId);
	}
	
	public void selectionChanged(SimpleGUIContainer container)
	{
		refreshDisplay();
	}
	
	public void refreshContents()
	{
		reset();
		
		// When no definition exists for the id, the pool stays emptied and nothing is laid out.
		JournalEntryDef def = JournalEntryDefMgr.getJournalEntryDef(journalEntryId);
		if(def == null)
		{
			print("Cant find def: " + journalEntryId);
			return;
		}
		print("Num pages: " + def.listPages.Count);
		int containerOrder = 0;
		
		foreach(JournalPage page in def.listPages)
		{
			SimpleQuad quad = getNextQuad();
			quad.setDataObject(page);
			quad.containerOrder = containerOrder;
			// containerOrder is incremented before the label is set, so labels start at 1: the
			// quad at order 0 reads "Page 1".
			containerOrder++;
			quad.setLabelText("Page " + containerOrder);
		}
		
		myContainer.layout();
	}
	
	protected void refreshDisplay()
	{
		if(myContainer.getSelection() == null)
		{
			return;
		}
		myContainer.setActiveChild(myContainer.getSelection(), false);
		// The cast relies on refreshContents having attached a JournalPage to each quad.
		JournalPage page = (JournalPage)myContainer.getSelection().getDataObject();
		
		txt.setText(page.getText());
		// The text's parent container is laid out again after the page text changes.
		SimpleGUIContainer container = (SimpleGUIContainer)txt.getParent();
		container.layout();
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
		print ("read panel event: " + elem.elemData1);

		if(elem.elemData1 == "StartQuest")
		{
			if(myContainer.getSelection() == null)
			{
				print("No page selected");
				return;
			}
		}
	}

}
