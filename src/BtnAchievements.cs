/*
 * When the button fires, it opens the platform achievements screen through Unity's Social API.
 */
using UnityEngine;

public class BtnAchievements : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		Social.ShowAchievementsUI();
	}
}
