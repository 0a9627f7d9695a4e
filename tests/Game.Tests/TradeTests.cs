using UnityEngine;
using Xunit;

// J12 Trade: talking to a merchant opens GuiInventoryTrade through EvtNpcTrade; buying pays the
// item's value (GOLD_FACTOR_BUY) and takes the item, selling gets GOLD_FACTOR_SELL of it and gives
// the item to the merchant, and buying without the gold is refused with a message.
public class TradeTests
{
	[Fact]
	public void talkingToMerchantOpensTradeAndBuyingAndSellingMoveGoldAndItems()
	{
		Inventory player = Play.newGame(40).inventory;
		player.clear();
		player.setGold(30);
		player.addItemInstance(ItemDefMgr.getItemDef("GemSword"));

		GameObject objNpc = new GameObject("Merchant");
		objNpc.SetActive(false);
		objNpc.transform.position = PlayerInterface.instance.currentActor.myTransform.position + Vector3.forward * 2f;
		objNpc.AddComponent<CharacterController>();
		GameActorNpc npc = Scenes.add<GameActorNpc>(objNpc);
		npc.merchant = true;
		Scenes.add<ActorControllerDefault>(objNpc);
		Scenes.add<ActorFriendlyStateMgr>(objNpc);
		objNpc.SetActive(true);
		Scenes.runFrames(2);
		Inventory merchant = npc.inventory;
		Assert.Equal(200, merchant.getGold());

		objNpc.SendMessage("onActivate");
		Assert.True(Scenes.runUntil(() => Scenes.isShown(MyGameMgr.TAG_GUI_TRADE), 300));
		GuiInventoryTrade gui = GuiInventoryTrade.instanceTrade;

		// the tunic (armour 3: 120 gold) is too dear
		select(gui.GetComponent<SimpleGUIContainer>(), "LeatherTunic");
		Assert.True(Scenes.press(DialogOption.CMD_BUY));
		Assert.False(GuiConfirmDialog.instance.isDialogEnabled());
		Assert.Contains("You do not have enough gold.", eventLog());
		Assert.Equal(30, player.getGold());

		// selling the sword (power 12: 240) brings 24 gold, buying the potion costs 25
		select(gui.containerBackpack, "GemSword");
		Assert.True(Scenes.press(DialogOption.CMD_SELL));
		Assert.True(Scenes.press(DialogOption.CMD_SELL_CONFIRM));
		Assert.Equal(54, player.getGold());
		Assert.Equal(176, merchant.getGold());
		Assert.Equal(1, merchant.getItemCount("GemSword"));
		select(gui.GetComponent<SimpleGUIContainer>(), "HealthPotion");
		Assert.True(Scenes.press(DialogOption.CMD_BUY));
		Assert.True(Scenes.press(DialogOption.CMD_BUY_CONFIRM));
		Assert.Equal(29, player.getGold());
		Assert.Equal(201, merchant.getGold());
		Assert.Equal(1, player.getItemCount("HealthPotion"));
		Assert.Equal(0, merchant.getItemCount("HealthPotion"));

		Assert.True(Scenes.press(DialogOption.CMD_TRADE_DONE));
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 300));
		Assert.False(Scenes.isShown(MyGameMgr.TAG_GUI_TRADE));
		Assert.Equal(0, Engine.ErrorCount);
	}

	// a tap on the list's entry for the item
	static void select(SimpleGUIContainer list, string itemId)
	{
		foreach (ObjectPoolEntry entry in list.getGuiObjectPool()) {
			SimpleGUIElement elem = entry.obj.GetComponent<SimpleGUIElement>();
			ItemInstance item = elem.getDataObject() as ItemInstance;
			if (elem.isEnabled && item != null && item.def.id == itemId) {
				SimpleGUI.instance.pressElement(elem);
				return;
			}
		}
		Assert.Fail(itemId + " is not listed");
	}

	static string eventLog()
	{
		string s = string.Empty;
		foreach (SimpleGUIElement elem in GameEventLog.instance.elemEvents) {
			s += elem.textLabel != null ? elem.textLabel.text + "\n" : string.Empty;
		}
		return s;
	}
}
