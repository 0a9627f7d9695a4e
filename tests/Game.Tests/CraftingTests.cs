using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J17 Crafting: a crafting station lists the known recipes of its skill; Craft uses up the
// ingredients and adds the item, and refuses, changing nothing, when an ingredient is missing;
// the recipe browser filters the known recipes by skill.
public class CraftingTests
{
	[Fact]
	public void stationCraftsFromIngredientsAndRefusesWhenOneIsMissing()
	{
		Inventory inv = Play.newGame(40).inventory;
		ItemDef nightshade = ItemDefMgr.getItemDef("Nightshade");
		inv.addItemInstance(nightshade);
		inv.addItemInstance(ItemDefMgr.getItemDef("Trout"));
		foreach (string id in new string[] { "I266", "I267", "CookedTrout" }) {
			PlayerDataMgr.instance.recipeMgr.addRecipe(id, false);
		}
		CraftingStation lab = new GameObject("AlchemyLab").AddComponent<CraftingStation>();
		lab.stationType = CraftingStation.StationType.ALCHEMY_LAB;

		// a tap on the lab: its alchemy recipes, by name (Poison, Weak Poison)
		lab.gameObject.SendMessage(SwipeLook.MSG_ACTIVATE);
		Scenes.runFrames(2);
		GuiCraftStationPanel station = GuiCraftStationPanel.instance;
		Assert.True(GameMgr.instance.isGamePaused());
		Assert.Equal(new[] { "I267", "I266" }, listed(station));

		// Poison takes two nightshade: no Craft button
		Assert.True(Scenes.press("I267"));
		Assert.False(Scenes.press("Craft"));

		// the nightshade is gone after the choice: Craft refuses and changes nothing
		Assert.True(Scenes.press("I266"));
		inv.consumeItemInstance(inv.findItembyId("Nightshade"));
		Assert.True(Scenes.press("Craft"));
		Assert.Equal(0, inv.getItemCount("I266"));

		inv.addItemInstance(nightshade);
		Assert.True(Scenes.press("I266"));
		Assert.True(Scenes.press("Craft"));
		Assert.Equal(1, inv.getItemCount("I266"));
		Assert.Equal(0, inv.getItemCount("Nightshade"));
		Assert.True(Scenes.press("CloseCraft"));
		Assert.Contains(GameEventLog.instance.elemEvents, e => e.getTextElement().text == "You are missing an ingredient.");
		Assert.Contains(GameEventLog.instance.elemEvents, e => e.getTextElement().text == "You crafted a Weak Poison");

		// the recipe browser lists every known recipe; a skill's button shows only its own
		Assert.True(Scenes.press("Recipes"));
		GuiCraftRecipePanel recipes = Object.FindObjectOfType<GuiCraftRecipePanel>();
		Assert.Equal(new[] { "CookedTrout", "I267", "I266" }, listed(recipes));
		Assert.True(Scenes.press("COOKING"));
		Assert.Equal(new[] { "CookedTrout" }, listed(recipes));
		Assert.True(Scenes.press("CookedTrout"));
		Assert.Equal("Use a Cooking Fire to craft this item.", recipes.containerRequirements.GetComponent<GuiCraftReqPanel>().txtMsg.text);
		Assert.True(Scenes.press("ALCHEMY"));
		Assert.Equal(new[] { "I267", "I266" }, listed(recipes));
		Assert.Equal(0, Engine.ErrorCount);
	}

	static List<string> listed(Component panel)
	{
		List<string> ids = new List<string>();
		foreach (SimpleGUIElement elem in panel.GetComponent<SimpleGUIContainer>().getChildren()) {
			if (elem.isEnabled && elem.useAutoLayout) {
				ids.Add(elem.elemData1);
			}
		}
		return ids;
	}
}
