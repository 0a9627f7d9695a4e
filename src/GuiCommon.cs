/*
 * Shared tag strings for showing or hiding groups of GUI elements.
 */
using UnityEngine;

public class GuiCommon {
    public static string TAG_GUI_MENU_TABS	= "GuiMenuTabs";
	public static string TAG_GUI_QUESTS		= "GuiQuests";
	public static string TAG_GUI_QUEST_STEPS = "GuiQuestSteps";
}
