using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J11 Loot: a dead NPC leaves a LootContainer with its inventory (weapons and shields stripped
// but for artifacts, gold halved); the loot screen moves items and gold both ways; chests open it
// on their contents (what it takes from an owned one is stolen) and EventTransferChestContents
// empties a chest into the player's inventory.
public class LootTests
{
	[Fact]
	public void deadNpcLeavesStrippedLootToTakeAndFadesOnceEmpty()
	{
		Inventory player = newGame();
		GameObject objRat = new GameObject("Rat");
		objRat.SetActive(false);
		objRat.transform.position = PlayerInterface.instance.currentActor.transform.position + new Vector3(0f, 0f, 2f);
		objRat.AddComponent<CharacterController>();
		GameActorNpc rat = Scenes.add<GameActorNpc>(objRat);
		Scenes.add<ActorControllerDefault>(objRat);
		Scenes.add<ActorAnimalStateMgr>(objRat);
		objRat.SetActive(true);
		Scenes.runFrames(2);
		rat.inventory.clear();
		foreach (string id in new string[] { "RustyDagger", "WoodenShield", "I289", "Bread" }) {
			rat.inventory.addItemInstance(ItemDefMgr.getItemDef(id));
		}
		rat.inventory.setGold(41);

		rat.applyHealthChange(-1000f, PlayerInterface.instance.currentActor);
		Assert.True(Scenes.runUntil(() => Object.FindObjectOfType<LootContainer>() != null, 150));
		LootContainer container = Object.FindObjectOfType<LootContainer>();
		Assert.Same(rat.inventory, container.getInventory());
		Assert.Equal(new[] { "I289", "Bread" }, rat.inventory.getAllItems().ConvertAll(i => i.def.id));
		Assert.Equal(21, rat.inventory.getGold());

		// a tap on the corpse's container
		Vector3 p = Camera.main.WorldToScreenPoint(container.transform.position);
		Scenes.tap(new Vector2(p.x, p.y));
		GuiInventoryLoot gui = GuiInventoryLoot.instanceLoot;
		Assert.True(Scenes.isShown(LootChest.TAG_GUI_LOOT));
		Assert.Equal("Rat\n(dead)", gui.txtTitle.text);

		// put a backpack item in, then take everything: the gold entry first
		player.addItemInstance(ItemDefMgr.getItemDef("Lockpick"));
		gui.refreshContents();
		Assert.True(Scenes.press("Lockpick"));
		Assert.True(Scenes.press("PutItem"));
		Assert.Equal(0, player.getItemCount("Lockpick"));
		Assert.Equal(1, rat.inventory.getItemCount("Lockpick"));
		while (rat.inventory.getGold() > 0 || rat.inventory.getItemCount() > 0) {
			Assert.True(Scenes.touchEntry(Scenes.entryLabel(firstEntry(gui.GetComponent<SimpleGUIContainer>()))));
			Assert.True(Scenes.press("TakeItem"));
		}
		Assert.Equal(21, player.getGold());
		Assert.Equal(1, player.getItemCount("I289") * player.getItemCount("Bread") * player.getItemCount("Lockpick"));

		Assert.True(Scenes.press("CloseLoot"));
		Assert.True(Scenes.runUntil(() => !objRat.activeSelf && !container.gameObject.activeSelf, 150));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void chestsOpenTheLootScreenOnTheirContentsAndTheTransferEventMovesThem()
	{
		Inventory player = newGame();
		GameObject objChest = new GameObject("Chest");
		objChest.SetActive(false);
		LootChest chest = Scenes.add<LootChest>(objChest);
		chest.itemIds = new string[] { "Rune2" };
		chest.gold = 12;
		objChest.SetActive(true);
		Scenes.runFrames(2);

		objChest.SendMessage("onActivate");
		GuiInventoryLoot gui = GuiInventoryLoot.instanceLoot;
		Assert.True(Scenes.isShown(LootChest.TAG_GUI_LOOT));
		Assert.True(GameMgr.instance.isGamePaused());
		SimpleGUI.instance.pressElement(firstEntry(gui.GetComponent<SimpleGUIContainer>()));
		Assert.True(Scenes.press("TakeItem"));
		Assert.Equal(12, player.getGold());
		Assert.Equal(0, chest.inventory.getGold());
		Assert.True(Scenes.press("CloseLoot"));

		// a cut scene's transfer event takes the rest, and in reverse puts all the player has back
		EventTransferChestContents transfer = new GameObject("Transfer").AddComponent<EventTransferChestContents>();
		transfer.chest = chest;
		transfer.createEvent().onActivate(null);
		Assert.Equal(0, chest.inventory.getItemCount());
		Assert.Equal(1, player.getItemCount("Rune2"));
		transfer.reverseTransfer = true;
		transfer.createEvent().onActivate(null);
		Assert.Equal(0, player.getItemCount() + player.getGold());
		Assert.Equal(12, chest.inventory.getGold());
		Assert.Equal(1, chest.inventory.getItemCount("Rune2"));

		// what the loot screen takes from an owned chest is stolen; with no one about, nobody sees it
		chest.isOwned = true;
		objChest.SendMessage("onActivate");
		Assert.True(Scenes.press("Fire Rune"));
		Assert.True(Scenes.press("TakeItem"));
		Assert.True(player.findItembyId("Rune2").isStolen);
		Assert.Equal(0, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));
		Assert.True(Scenes.press("CloseLoot"));

		// an auto chest rolls its loot definition and shows what it got
		LootChestAuto chestAuto = new GameObject("Crate").AddComponent<LootChestAuto>();
		chestAuto.lootId = "Chest";
		chestAuto.gameObject.SendMessage("onActivate");
		Assert.True(Scenes.isShown(LootChest.TAG_GUI_LOOT));
		Assert.Equal("Crate", gui.txtTitle.text);
		Assert.InRange(chestAuto.inventory.getGold(), 5, 20);
		Assert.Equal(chestAuto.inventory.getItemCount() + 1, gui.GetComponent<SimpleGUIContainer>().getGuiObjectPool().FindAll(e => e.obj.GetComponent<SimpleGUIElement>().isEnabled).Count);
		Assert.Equal(0, Engine.ErrorCount);
	}

	// the first entry a list shows (the pooled, laid out ones; a taken one goes back to the pool)
	static SimpleGUIElement firstEntry(SimpleGUIContainer list)
	{
		SimpleGUIElement first = null;
		foreach (ObjectPoolEntry entry in list.getGuiObjectPool()) {
			SimpleGUIElement elem = entry.obj.GetComponent<SimpleGUIElement>();
			if (elem.isEnabled && elem.gameObject.activeSelf && (first == null || elem.containerOrder < first.containerOrder)) {
				first = elem;
			}
		}
		return first;
	}

	static Inventory newGame()
	{
		Inventory inv = Play.newGame(40).inventory;
		inv.clear();
		return inv;
	}
}
