using UnityEngine;
using Xunit;

// J18 Talents: the talent details panel's Train spends a talent point on a rank, a passive talent
// adds its bonus, Link binds the talent to an action wheel slot, and a touch on that slot
// activates it.
public class TalentTests
{
	static void tap(SimpleGUIElement elem)
	{
		elem.calcScreenRect();
		Scenes.tap(elem.r.getCenter());
	}

	[Fact]
	public void trainSpendsAPointAndTheLinkedSlotActivatesTheTalent()
	{
		GameActor player = Play.newGame();
		player.talentMgr.talentPointsToSpend = 1;
		Assert.True(Scenes.press("Talents"));
		Assert.True(Scenes.press("BattleCry"));
		Assert.True(Scenes.press("Train"));
		Assert.Equal(0, player.talentMgr.getTalentInstance("BattleCry").rank);
		Assert.Equal(0, player.talentMgr.talentPointsToSpend);

		Assert.True(Scenes.press("Link"));
		ActionWheel wheel = PlayerInterface.instance.actionWheel;
		tap(wheel.actionButtons[1]);
		Assert.Equal("BattleCry", wheel.actionButtons[1].elemData1);
		Assert.Equal(PlayerInterface.PlayerCommand.Ability, wheel.actionButtons[1].GetComponent<BtnActorAction>().command);
		Assert.NotEqual("BattleCry", wheel.actionButtons[0].elemData1);
		Assert.True(Scenes.press("Back"));
		Assert.True(Scenes.press("CloseTalents"));

		// back in the game the slot casts the talent: a strength buff for mana, then a cooldown
		Assert.True(Scenes.press("ActionWheel"));
		int strength = player.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH);
		int mana = player.currentMana;
		tap(wheel.actionButtons[1]);
		Assert.Equal(strength + 5, player.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH));
		Assert.Equal(mana - 10, player.currentMana);
		Assert.False(player.talentMgr.getTalentInstance("BattleCry").isReady());
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void trainIsRefusedWithoutPointsBelowTheLevelAndAtTheTopRank()
	{
		GameActor player = Play.newGame();
		Assert.True(Scenes.press("Talents"));
		Assert.True(Scenes.press("Toughness"));
		Assert.True(Scenes.press("Train"));
		Assert.False(player.talentMgr.hasTalent("Toughness"));
		Assert.Contains("No talent points to spend", Play.eventLog());

		// Iron Skin wants level 3 and Toughness at its top rank
		player.talentMgr.talentPointsToSpend = 3;
		Assert.True(Scenes.press("Back"));
		Assert.True(Scenes.press("IronSkin"));
		Assert.DoesNotContain("Train", Scenes.shownCommands());

		Assert.True(Scenes.press("Back"));
		Assert.True(Scenes.press("Toughness"));
		float maxHealth = player.getMaxHealth();
		Assert.True(Scenes.press("Train"));
		// with a rank learned the panel shows it and the rank an upgrade gives
		string desc = GuiTalentDetailsPanel.instance.txtTalentDesc.text;
		Assert.Contains("Current Rank", desc);
		Assert.Contains("Next Rank", desc);
		Assert.True(Scenes.press("Train"));
		Assert.Equal(1, player.talentMgr.getTalentInstance("Toughness").rank);
		Assert.DoesNotContain("Train", Scenes.shownCommands());
		// a passive talent adds its bonus: Toughness's top rank 20 health; the others theirs
		Assert.Equal(20, player.attMgr.getAttributeValueInt(Attribute.AttributeId.MAX_HEALTH_BONUS));
		Assert.Equal(maxHealth + 20f, player.getMaxHealth());
		var others = new[] { ("Focus", Attribute.AttributeId.MAX_MANA_BONUS, 10),
			("KeenEye", Attribute.AttributeId.CRITICAL_CHANCE, 5), ("IronSkin", Attribute.AttributeId.BLOCK_CHANCE, 5) };
		foreach ((string id, Attribute.AttributeId attId, int bonus) in others) {
			player.talentMgr.increaseTalentRank(id);
			Assert.Equal(bonus, player.attMgr.getAttributeValueInt(attId));
		}

		// a Train reaching the panel at the top rank is refused and costs nothing
		GuiTalentDetailsPanel panel = GuiTalentDetailsPanel.instance;
		panel.elemTrain.elemData1 = "Train";
		panel.onEvent(panel.elemTrain);
		Assert.Equal(1, player.talentMgr.getTalentInstance("Toughness").rank);
		Assert.Equal(1, player.talentMgr.talentPointsToSpend);
		Assert.Contains("Maximum rank reached.", Play.eventLog());
		Assert.Equal(0, Engine.ErrorCount);
	}
}
