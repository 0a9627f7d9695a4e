/*
 * Stats panel that, each time it is about to show, lays out its container and updates the XP
 * status bar immediately. Selection changes call onSelect, which logs the name of currentSelection
 * when it is set.
 */
using UnityEngine;

public class GuiStatsPanel :  SimpleEventHandler, ContainerListener
{
	public StatusBar statusXP;
	
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	
	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	public void selectionChanged(SimpleGUIContainer container)
	{
		onSelect();
	}
	
	protected void onSelect()
	{
		if(currentSelection != null)
		{
			print("onSelect: " + currentSelection.gameObject.name);
		}
	}
	
	public SimpleGUIElement getCurrentSelection()
	{
		return currentSelection;
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{
		refreshContents();
	}
	
	public void postShowContents(SimpleGUIContainer container)
	{
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
	}
	
	public void refreshContents()
	{
		myContainer.layout();
		// The XP bar is updated with updateStatusImmediate after the layout.
		statusXP.updateStatusImmediate();
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
	}
}
