using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A crafting place in the world (fire, forge, table, lab). Activating it opens the station panel
/// with the recipes of its skills.
/// </summary>
public class CraftingStation : MonoBehaviour
{
	public enum StationType
	{
		COOKING_FIRE,
		FORGE,
		WORK_TABLE,
		ALCHEMY_LAB
	}

	public static string TAG_GUI_CRAFT_STATION = "GuiCraftStation";

	public StationType stationType;
	/// <summary>
	/// Skills whose recipes this station makes; empty means the station type's own skill.
	/// </summary>
	public Attribute.AttributeId[] skills;

	public static Attribute.AttributeId getStationSkill(StationType type)
	{
		if (type == StationType.COOKING_FIRE) {
			return Attribute.AttributeId.COOKING;
		}
		else if (type == StationType.FORGE) {
			return Attribute.AttributeId.SMITHING;
		}
		else if (type == StationType.WORK_TABLE) {
			return Attribute.AttributeId.TAILORING;
		}
		return Attribute.AttributeId.ALCHEMY;
	}

	/// <summary>
	/// Name of the station that crafts with a skill, for messages like "Use a Forge to craft this
	/// item."
	/// </summary>
	public static string getStationDesc(Attribute.AttributeId attId)
	{
		if (attId == Attribute.AttributeId.COOKING) {
			return "Cooking Fire";
		}
		else if (attId == Attribute.AttributeId.SMITHING) {
			return "Forge";
		}
		else if (attId == Attribute.AttributeId.TAILORING) {
			return "Work Table";
		}
		else if (attId == Attribute.AttributeId.ALCHEMY) {
			return "Alchemy Lab";
		}
		return "crafting station";
	}

	public List<Attribute.AttributeId> getSkills()
	{
		List<Attribute.AttributeId> atts = new List<Attribute.AttributeId>();
		if (skills != null && skills.Length > 0) {
			atts.AddRange(skills);
		}
		else {
			atts.Add(getStationSkill(stationType));
		}
		return atts;
	}

	public void onActivate()
	{
		GuiCraftStationPanel.instance.config(stationType, getSkills());
		SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_CRAFT_STATION);
		if (!GameMgr.instance.isGamePaused()) {
			GameMgr.instance.pauseGame();
		}
	}
}
