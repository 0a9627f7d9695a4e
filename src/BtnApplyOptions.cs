/*
 * Applies the options through the game manager. During play it returns to the menu tabs and game
 * menu; otherwise it returns to the main menu.
 */
using UnityEngine;

public class BtnApplyOptions : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		MyGameMgr.getInstance().applyOptions();
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
		{
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiGameMenu");
		}
		else
		{
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMainMenu");
		}
	}
}
