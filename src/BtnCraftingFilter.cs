/*
 * Filters the recipe panel by the attribute named in the button's first data string, or clears the
 * filter when that string is not valid. It then refreshes the panel so the change shows.
 */
using System;

public class BtnCraftingFilter : SimpleEventHandler
{
	public GuiCraftRecipePanel guiToFilter;

	public override void onShowElement(SimpleGUIElement elem)
	{
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if (Util.isValid(elem.elemData1))
		{
			guiToFilter.setFilterAttribute(global::Attribute.convertAttributeId(elem.elemData1));
		}
		else
		{
			guiToFilter.clearFilter();
		}
		guiToFilter.refreshContents();
	}
}
