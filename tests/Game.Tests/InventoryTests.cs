using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J10 Inventory: the portrait button opens the player's item list (equipped first, then by name,
// with gold, weight and armour), the filter buttons narrow it, and item commands equip, unequip
// and use an item's talent, consuming a charge.
public class InventoryTests
{
	[Fact]
	public void portraitShowsItemsFiltersAndItemCommandsEquipAndUse()
	{
		PlayerInterface pi = newGame();
		Inventory inv = pi.currentActor.inventory;
		inv.setGold(17);
		foreach (string id in new string[] { "GemSword", "LeatherTunic", "Bread", "Bread", "HealthPotion" }) {
			inv.addItemInstance(ItemDefMgr.getItemDef(id));
		}
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "LeatherTunic", null, 0, 0);

		Assert.True(Scenes.press("Inventory"));
		GuiInventoryPlayer gui = Object.FindObjectOfType<GuiInventoryPlayer>();
		Assert.True(GameMgr.instance.isGamePaused());
		Assert.Equal(new[] { "Leather Tunic", "Bread (2)", "Gem Sword", "Health Potion" }, listed(gui));
		Assert.Equal("17", gui.elemGold.getTextElement().text);
		Assert.Equal("Armor: 3", gui.elemPlayerArmor.getTextElement().text);
		Assert.StartsWith("Weight: 10.3/", gui.elemPlayerWeight.getTextElement().text);

		Assert.True(Scenes.press("FilterWEAPON"));
		Assert.Equal(new[] { "Gem Sword" }, listed(gui));
		Assert.True(Scenes.press("SlotCHEST"));
		Assert.Equal(new[] { "Leather Tunic" }, listed(gui));
		Assert.True(Scenes.press("CloseInventory"));
		Assert.False(GameMgr.instance.isGamePaused());

		// picking the equipped tunic again takes it off; the sword goes to its slot
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "LeatherTunic", null, 0, 0);
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "GemSword", null, 0, 0);
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.CHEST));
		Assert.Equal("GemSword", inv.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);

		// the potion's talent heals and its one charge is used up
		pi.currentActor.setCurrentHealth(5);
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "HealthPotion", null, 0, 0);
		Scenes.runFrames(2);
		Assert.Equal(49, pi.currentActor.currentHealth);
		Assert.Equal(0, inv.getItemCount("HealthPotion"));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void twoHandedWeaponAndShieldTakeEachOthersPlace()
	{
		PlayerInterface pi = newGame();
		Inventory inv = pi.currentActor.inventory;
		foreach (string id in new string[] { "RustyDagger", "WoodenShield", "LightElmBow" }) {
			inv.addItemInstance(ItemDefMgr.getItemDef(id));
		}
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "RustyDagger", null, 0, 0);
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "WoodenShield", null, 0, 0);
		Assert.Equal(2, inv.getEquippedItems().Count);

		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "LightElmBow", null, 0, 0);
		Assert.Equal("LightElmBow", inv.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.SECONDARY));

		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "WoodenShield", null, 0, 0);
		Assert.Equal("WoodenShield", inv.getEquippedItem(Inventory.EquipSlot.SECONDARY).def.id);
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.PRIMARY));
		Assert.Equal(3, inv.getItemCount());
	}

	static PlayerInterface newGame()
	{
		Play.newGame(40).inventory.clear();
		return PlayerInterface.instance;
	}

	static List<string> listed(GuiInventory gui)
	{
		List<string> names = new List<string>();
		foreach (SimpleGUIElement elem in gui.GetComponent<SimpleGUIContainer>().getChildren()) {
			if (elem.isEnabled && elem.getDataObject() is ItemInstance) {
				names.Add(elem.textLabel.text);
			}
		}
		return names;
	}
}
