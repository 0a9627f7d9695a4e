using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J31 Karma shop: the shop button shows the items of loot def "IAP" at their karma prices; a
// purchase with enough karma takes the karma, adds the item and saves; without enough karma it
// leads to Buy Karma, where only a paid answer of the app store adds karma.
public class KarmaShopTests
{
	[Fact]
	public void shopSellsForKarmaAndOnlyAPaidPurchaseAddsKarma()
	{
		Inventory inv = Play.newGame(40).inventory;
		string autosave = FileMgr.instance.getLocalFilename(FileMgr.instance.getAutoSaveFilename());
		File.Delete(autosave);

		Assert.True(Scenes.press("IapShop"));
		GuiInventoryTradeSpecial shop = Object.FindObjectOfType<GuiInventoryTradeSpecial>();
		Assert.Equal(new[] { "Fire Rune", "Gem Sword", "Health Potion" }, listed(shop));
		// potions 200, runes 300, the rest 400
		select(shop, "Rune2");
		Assert.Equal("300 Karma", shop.btnAction.getTextElement().text);
		select(shop, "GemSword");
		Assert.Equal("400 Karma", shop.btnAction.getTextElement().text);
		select(shop, "HealthPotion");
		Assert.Equal("200 Karma", shop.btnAction.getTextElement().text);

		// no karma: the shop leads to Buy Karma, and the store's unpaid answer adds none
		Assert.True(Scenes.press("PurchaseItem"));
		Assert.True(Scenes.press("GetKarma"));
		Assert.True(Scenes.isShown("GuiBuyKarma"));
		Assert.True(Scenes.press("BuyKarma"));
		Assert.Equal("karma_1000", Billing.AppStoreBilling.LastRequestedProduct);
		Assert.Equal(0, GuiInventoryTradeSpecial.getKarma());
		Assert.Equal(0, inv.getItemCount("HealthPotion"));
		Assert.False(File.Exists(autosave));

		// paid, the product's karma is added and the shop is back
		Billing.AppStoreBilling.TestAnswersPaid = true;
		try {
			Assert.True(Scenes.press("BuyKarma"));
		}
		finally {
			Billing.AppStoreBilling.TestAnswersPaid = false;
		}
		Assert.Equal(1000, GuiInventoryTradeSpecial.getKarma());
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_TRADE_SPECIAL));

		select(shop, "HealthPotion");
		Assert.True(Scenes.press("PurchaseItem"));
		Assert.True(Scenes.press("PurchaseItemConfirm"));
		Assert.Equal(800, PlayerPrefs.GetInt(MyGameMgr.PROP_KARMA));
		Assert.Equal(1, inv.getItemCount("HealthPotion"));
		Assert.True(File.Exists(autosave));
		Assert.Equal(0, Engine.ErrorCount);
	}

	static List<string> listed(GuiInventory gui)
	{
		List<string> names = new List<string>();
		foreach (SimpleGUIElement elem in gui.GetComponent<SimpleGUIContainer>().getChildren()) {
			if (elem.isEnabled && elem.useAutoLayout) {
				names.Add(elem.textLabel.text);
			}
		}
		return names;
	}

	// a press on the item's entry in the list
	static void select(GuiInventory gui, string itemId)
	{
		SimpleGUIElement entry = gui.GetComponent<SimpleGUIContainer>().getChildren().Find(e => e.isEnabled && e.getDataObject() is ItemInstance && ((ItemInstance)e.getDataObject()).def.id == itemId);
		Assert.True(SimpleGUI.instance.pressElement(entry));
		Scenes.runFrames(Scenes.MIN_PRESS_FRAMES);
	}
}
