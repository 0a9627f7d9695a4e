/*
 * Lists the current actor's talent groups as pooled quads, rebuilt every time the container is
 * about to show. Picking one passes its index to the talents panel and switches the GUI to the
 * talents view.
 */
using UnityEngine;
using Vectrosity;

public class GuiTalentGroups : SimpleEventHandler, ContainerListener
{
	public GuiTalentsPanel talentsPanel;
	protected SimpleGUIContainer myContainer;
	
	void Awake () {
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
		if(container.getSelection() != null)
		{
			// elemInt is the group's position in listTalentGroupIds, the same index
			// GuiTalentsPanel reads.
			talentsPanel.setGroupIndex(container.getSelection().elemInt);
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTalents");
		}
	}
	
	public void refreshDisplay()
	{
		reset();
		int containerOrder = 0;
		foreach(string groupId in PlayerInterface.instance.currentActor.listTalentGroupIds)
		{
			SimpleQuad quad = getNextQuad();
			quad.elemData1 = groupId;
			// elemInt and containerOrder both hold the list position: the second group id gets 1.
			quad.elemInt = containerOrder;
			quad.containerOrder = containerOrder;
			quad.setLabelText(groupId);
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
		// "BrowseItems" switches the visible GUI to the item browser plus the menu tabs.
		if(elem.elemData1 == "BrowseItems") 
		{
			SimpleGUI.instance.showOnlyElementsWithTags("GuiBrowseItems", "GuiMenuTabs");	
			return;
		}
	}

}
