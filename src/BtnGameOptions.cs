/*
 * When clicked, it shows only the menu tabs and the game options page.
 */
using UnityEngine;

public class BtnGameOptions : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiOptionsGame");
	}
}
