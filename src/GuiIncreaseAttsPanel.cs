/*
 * Shows the attributes listed in atts as pooled rows in a container, moves a single increase
 * button beside the selected row, and spends the current actor's attribute points one at a time.
 * The container calls back through ContainerListener: showing rebuilds the rows, selection changes
 * reposition the button and description, and an "IncreaseAtt" event raises the selected attribute.
 * Each row keeps its attribute id as a string in elemData1, which every lookup converts back. When
 * no points remain, the GUI switches to the elements tagged "GuiMenuTabs" and "GuiStats".
 */
using UnityEngine;

public class GuiIncreaseAttsPanel : SimpleEventHandler, ContainerListener 
{
	public 	SimpleText					txtAttDesc;
	public 	SimpleText					txtPointsRemaining;
	public 	SimpleGUIElement			elemBtnIncrease;
	public 	Attribute.AttributeId[]		atts;
	
	protected SimpleGUIElement			currentSelection;
	protected SimpleGUIContainer		myContainer;
	
	
	void Start()
	{
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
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
		refreshValues();
	}
	public void preHideContents(SimpleGUIContainer container) 
	{ 
	}
	
	public void selectionChanged(SimpleGUIContainer container) 
	{
		onSelect();
	}
	
	protected void onSelect()
	{		
		Vector2 v;
		if (myContainer.getSelection() == null)
		{
       		// With nothing selected, the button keeps its x and moves to y 9999, off screen.
       		v = new Vector2(0, 9999);
       		v.x = elemBtnIncrease.r.getCenter().x;
       		
			elemBtnIncrease.setPositionScreenAbsolute(v);
			return;
       	}
       	
    	SimpleGUIElement e = myContainer.getSelection();
    	
    	Attribute.AttributeId attrib = Attribute.convertAttributeId(e.elemData1);    	
    	// The text is only set when the description differs, so reselecting the same attribute
    	// does not reset it.
    	if (txtAttDesc.text != Attribute.attInfo[attrib].desc)
    	{
			txtAttDesc.setText(Attribute.attInfo[attrib].desc);
		}			
		
		v = e.r.getCenter();
		// The button takes the row's vertical centre but keeps its own x, so it slides up and down
		// one column.
		v.x = elemBtnIncrease.r.getCenter().x;
		
		elemBtnIncrease.setPositionScreenAbsolute(v);
		refreshValues();
	}
	
	public void refreshDisplay()
	{
		reset();
		int i = 0;
		foreach (Attribute.AttributeId att in atts)
		{
			SimpleQuad q = getNextQuad();
			// The enum name stored here is what Attribute.convertAttributeId parses in onSelect,
			// refreshValues and onEvent.
			q.elemData1 = att.ToString();
			q.containerOrder = i;
			
			i++;
		}
		myContainer.layout();
		myContainer.setSelection(0);
		refreshValues();
	}
	
	protected SimpleQuad getNextQuad()
	{
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}
	
	protected void reset()
	{
		myContainer.resetGuiPool();
	}

	protected void refreshValues()
	{
		foreach(SimpleGUIElement e in myContainer.getChildren())
		{
			// Only auto-laid-out children are treated as attribute rows; others are skipped.
			if (e.useAutoLayout == false)
				continue;

			Attribute.AttributeId attrib = Attribute.convertAttributeId(e.elemData1);
			// Shows the upper-cased name and the base value truncated to an int, e.g. "STRENGTH
			// 12".
			e.setLabelText(Attribute.attInfo[attrib].name.ToUpper() + "  " + (int)PlayerInterface.instance.currentActor.attMgr.getAttribute(attrib).getBaseValue());
		}
		txtPointsRemaining.setText("Attribute Points <color=cyan>" + PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend + "</color>");
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "IncreaseAtt")
		{
			// A point is only spent when one is left and a row is selected.
			if (PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend > 0)
			{
				if (myContainer.getSelection() != null)
				{
					Attribute.AttributeId attrib = Attribute.convertAttributeId(myContainer.getSelection().elemData1);
	
					PlayerInterface.instance.currentActor.attMgr.getAttribute(attrib).modifyBase(1);
					PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend--;
				
					refreshValues();
				}
			}
	
			// Also checked when no point was spent, so pressing the button with zero points left
			// switches views as well.
			if (PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend <= 0)
			{
				SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiStats");
			}
		}
	}
}
