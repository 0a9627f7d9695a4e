using UnityEngine;
using Xunit;

// J19 Attributes and levels: a kill's XP raises the player's level by MyGameMgr.getXpForLevel and
// gives attribute and talent points; IncreaseAtt spends them on the chosen attribute, then the
// stats panel shows the new level.
public class LevelTests
{
	[Fact]
	public void killXpRaisesTheLevelAndIncreaseAttSpendsThePoints()
	{
		GameActor player = Play.newGame();
		player.xp = MyGameMgr.getXpForLevel(2) - 50;
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", player.transform.position + player.transform.forward * 8f);
		Scenes.runFrames(2);

		// a level 2 goblin is worth 12 percent of the 500 xp from level 1 to 2
		goblin.applyHealthChange(-goblin.currentHealth, player);
		Assert.True(goblin.isDead);
		Assert.Equal(MyGameMgr.getXpForLevel(2) + 10, player.xp);
		Assert.Equal(2, player.level);
		Assert.Equal(GameActor.ATTRIBUTE_POINTS_PER_LEVEL, player.attMgr.attributePointsToSpend);
		Assert.Equal(GameActor.TALENT_POINTS_PER_LEVEL, player.talentMgr.talentPointsToSpend);

		// with points to spend Stats opens the increase panel; the selected attribute's base rises
		float agility = player.attMgr.getAttribute(Attribute.AttributeId.AGILITY).getBaseValue();
		Assert.True(Scenes.press("Stats"));
		Assert.True(Scenes.isShown("GuiIncreaseAtts"));
		Assert.True(Scenes.press("AGILITY"));
		for (int i = 0; i < GameActor.ATTRIBUTE_POINTS_PER_LEVEL; i++) {
			Assert.True(Scenes.press("IncreaseAtt"));
		}
		Assert.Equal(agility + GameActor.ATTRIBUTE_POINTS_PER_LEVEL, player.attMgr.getAttribute(Attribute.AttributeId.AGILITY).getBaseValue());
		Assert.Equal(0, player.attMgr.attributePointsToSpend);

		// the last point returns to the stats, which show the level
		Assert.True(Scenes.isShown("GuiStats"));
		Assert.False(Scenes.isShown("GuiIncreaseAtts"));
		Assert.Equal("Level 2", GameObject.Find("Level").GetComponent<SimpleText>().text);
		Assert.Equal(1, Object.FindObjectOfType<GuiStatsPanel>().statusXP.getPercent());

		// with no point left Stats opens the stats only
		Assert.True(Scenes.press("CloseStats"));
		Assert.True(Scenes.press("Stats"));
		Assert.True(Scenes.isShown("GuiStats"));
		Assert.False(Scenes.isShown("GuiIncreaseAtts"));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
