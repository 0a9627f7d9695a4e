using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J10 Inventory: the portrait button opens the player's item list (equipped first, then by name,
// with gold, weight and armour), the filter buttons narrow it, a selected item shows its info, and
// its Link binds it to an action wheel slot, whose tap equips, unequips or uses the item's talent,
// consuming a charge.
public class InventoryTests
{
	[Fact]
	public void portraitShowsItemsFiltersAndLinkedSlotsEquipAndUse()
	{
		PlayerInterface pi = newGame();
		Inventory inv = pi.currentActor.inventory;
		inv.setGold(17);
		foreach (string id in new string[] { "GemSword", "LeatherTunic", "Bread", "Bread", "HealthPotion" }) {
			inv.addItemInstance(ItemDefMgr.getItemDef(id));
		}

		Assert.True(Scenes.press("Inventory"));
		GuiInventoryPlayer gui = Object.FindObjectOfType<GuiInventoryPlayer>();
		Assert.True(GameMgr.instance.isGamePaused());
		Assert.True(Scenes.press("Bread (2)"));
		Assert.DoesNotContain("Link", Scenes.shownCommands());
		Assert.Equal("5 Food\nSell: 1 gold\n", ItemInfoPanel.instance.txt.text);
		link("Leather Tunic", 0);
		link("Gem Sword", 1);
		Assert.Equal("PRIMARY\n9 - 15 Damage\nSell: 24 gold\n", ItemInfoPanel.instance.txt.text);
		link("Health Potion", 2);
		Assert.Equal(PlayerInterface.PlayerCommand.Item, pi.actionWheel.actionButtons[1].GetComponent<BtnActorAction>().command);
		Assert.True(Scenes.press("CloseInventory"));
		Assert.False(ItemInfoPanel.instance.txt.isEnabled);
		Assert.False(GameMgr.instance.isGamePaused());

		Assert.True(Scenes.press("ActionWheel"));
		tapSlot(0);
		Assert.True(Scenes.press("Inventory"));
		Assert.Equal(new[] { "Leather Tunic", "Bread (2)", "Gem Sword", "Health Potion" }, listed(gui));
		Assert.Equal("17", gui.elemGold.getTextElement().text);
		Assert.Equal("Armor: 3", gui.elemPlayerArmor.getTextElement().text);
		Assert.StartsWith("Weight: 10.3/", gui.elemPlayerWeight.getTextElement().text);

		Assert.True(Scenes.press("FilterWEAPON"));
		Assert.Equal(new[] { "Gem Sword" }, listed(gui));
		Assert.True(Scenes.press("SlotCHEST"));
		Assert.Equal(new[] { "Leather Tunic" }, listed(gui));
		Assert.True(Scenes.press("CloseInventory"));

		// tapping the equipped tunic's slot again takes it off; the sword's slot equips it, and
		// its next tap takes it off
		Assert.True(Scenes.press("ActionWheel"));
		tapSlot(0);
		Assert.True(Scenes.press("Gem Sword"));
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.CHEST));
		Assert.Equal("GemSword", inv.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);
		tapSlot(1);
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.PRIMARY));

		// the potion's talent heals and its one charge is used up
		pi.currentActor.setCurrentHealth(5);
		tapSlot(2);
		Scenes.runFrames(2);
		Assert.Equal(49, pi.currentActor.currentHealth);
		Assert.Equal(0, inv.getItemCount("HealthPotion"));

		// called up again while it fades out on its own, the wheel stays shown
		Assert.True(Scenes.runUntil(() => !pi.actionWheel.isEnabled, 400));
		Assert.True(Scenes.press("ActionWheel"));
		Assert.True(pi.actionWheel.actionButtons[0].isEnabled);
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
		Assert.True(Scenes.press("Inventory"));
		link("Rusty Dagger", 0);
		link("Wooden Shield", 1);
		link("Light Elm Bow", 2);
		Assert.True(Scenes.press("CloseInventory"));
		Assert.True(Scenes.press("ActionWheel"));
		tapSlot(0);
		tapSlot(1);
		Assert.Equal(2, inv.getEquippedItems().Count);

		tapSlot(2);
		Assert.Equal("LightElmBow", inv.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.SECONDARY));

		tapSlot(1);
		Assert.Equal("WoodenShield", inv.getEquippedItem(Inventory.EquipSlot.SECONDARY).def.id);
		Assert.Null(inv.getEquippedItem(Inventory.EquipSlot.PRIMARY));
		Assert.Equal(3, inv.getItemCount());
	}

	// the inventory's entry selected, its Link pressed and the wheel's slot pressed by its label
	static void link(string label, int slot)
	{
		Assert.True(Scenes.press(label));
		Assert.True(Scenes.press("Link"));
		// an empty slot is offered by its number
		Assert.True(Scenes.press((slot + 1).ToString()));
		Assert.Equal(label, PlayerInterface.instance.actionWheel.actionButtons[slot].elemData2);
	}

	static void tapSlot(int slot)
	{
		SimpleGUIElement elem = PlayerInterface.instance.actionWheel.actionButtons[slot];
		elem.calcScreenRect();
		Scenes.tap(elem.r.getCenter());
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
