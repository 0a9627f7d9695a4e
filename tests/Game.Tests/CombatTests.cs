using UnityEngine;
using Xunit;

// J20 Combat: the player's Attack button swings the weapon in hand at the nearest enemy; the hits
// (GameEventMgr.onAttackHit) kill it, which gives XP, counts the kill and leaves its loot. A bow's
// shot, the player's or an archer's, flies as an arrow (ItemProjectile) that hurts whom it meets.
public class CombatTests
{
	[Fact]
	public void attackWithSwordKillsGoblinForXpKillCountAndLoot()
	{
		GameActor player = Play.newGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("GemSword"));
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "GemSword", null, 0, 0f);
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", player.transform.position + player.transform.forward * 3f);
		Scenes.runFrames(40);
		Assert.True(player.gameModel.weaponInHand);
		Assert.Equal(FactionMgr.FactionId.ENEMY, goblin.primaryFaction);

		int presses = 0;
		while (!goblin.isDead && presses++ < 20) {
			Assert.True(Scenes.press("Attack"));
			Scenes.runFrames(20);
			if (!goblin.isDead) {
				Assert.Same(goblin, player.actorTarget);
			}
		}
		Assert.True(goblin.isDead);
		Assert.InRange(presses, 3, 10);
		Assert.True(player.xp > 0);
		Assert.Equal(1, PlayerDataMgr.instance.achievementMgr.getAchievementQuantity("KILL_GoblinGrunt"));
		// the goblin fought back
		Assert.True(player.currentHealth < player.getMaxHealth());

		Scenes.runFrames(150);
		LootContainer loot = Object.FindObjectOfType<LootContainer>();
		Assert.NotNull(loot);
		Assert.StartsWith("GoblinGrunt", loot.name);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void missParryBlockCriticalAndATalentsTimedEffect()
	{
		GameActor player = Play.newGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("GemSword"));
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "GemSword", null, 0, 0f);
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", player.transform.position + player.transform.forward * 3.5f);
		Scenes.runFrames(30);

		// a swing at a target beyond the sword's reach misses
		Assert.True(Scenes.press("Attack"));
		Scenes.runFrames(20);
		Assert.Same(goblin, player.actorTarget);
		Assert.Equal((int)goblin.getMaxHealth(), goblin.currentHealth);

		goblin.attMgr.setAttribute(Attribute.AttributeId.ENDURANCE, 100);
		goblin.setCurrentHealth(goblin.getMaxHealth());
		player.attMgr.setAttribute(Attribute.AttributeId.STRENGTH, 50);
		player.attMgr.setAttribute(Attribute.AttributeId.AGILITY, 0);
		player.attMgr.setAttribute(Attribute.AttributeId.CRITICAL_CHANCE, 0);

		// an armed target with full parry chance takes nothing
		goblin.attMgr.setAttribute(Attribute.AttributeId.PARRY_CHANCE, 100);
		CombatEvent evt = hit(player, goblin);
		Assert.Equal(CombatEvent.CombatResult.Parry, evt.combatResult);
		Assert.Equal(0, evt.damage);
		Assert.Equal((int)goblin.getMaxHealth(), goblin.currentHealth);
		goblin.attMgr.setAttribute(Attribute.AttributeId.PARRY_CHANCE, 0);

		evt = hit(player, goblin);
		Assert.Equal(CombatEvent.CombatResult.Hit, evt.combatResult);
		int damage = evt.damage;
		Assert.Equal((int)goblin.getMaxHealth() - damage, goblin.currentHealth);

		// the critical chance is capped; a critical hit doubles the damage
		player.attMgr.setAttribute(Attribute.AttributeId.CRITICAL_CHANCE, 200);
		Assert.Equal(GameEventMgr.MAX_CRITICAL_CHANCE, GameEventMgr.calcCriticalChance(player));
		for (int i = 0; i < 30 && evt.combatResult != CombatEvent.CombatResult.Critical; i++) {
			evt = hit(player, goblin);
		}
		Assert.Equal(CombatEvent.CombatResult.Critical, evt.combatResult);
		Assert.Equal(2 * damage, evt.damage);
		player.attMgr.setAttribute(Attribute.AttributeId.CRITICAL_CHANCE, 0);

		// a shield blocks half
		goblin.equipItem(goblin.inventory.addItemInstance(ItemDefMgr.getItemDef("WoodenShield")));
		goblin.attMgr.setAttribute(Attribute.AttributeId.BLOCK_CHANCE, 100);
		evt = hit(player, goblin);
		Assert.Equal(CombatEvent.CombatResult.Block, evt.combatResult);
		Assert.InRange(evt.damage, damage / 2 - 1, damage / 2 + 1);

		// a talent with a buff raises strength for its duration
		player.talentMgr.addTalent("BattleCry").rank = 0;
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Ability, "BattleCry", null, 0, 0f);
		Assert.Equal(55, player.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH));
		Scenes.runFrames(30 * (int)(GameEffectMgr.TICK_SECONDS * 5 + 2));
		Assert.Equal(50, player.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void bowShotsFlyAsArrowsAtTheGoblinAndBackFromTheArcher()
	{
		GameActor player = Play.newGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("LightElmBow"));
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "LightElmBow", null, 0, 0f);
		GameActorNpc archer = Scenes.addNpc<ActorRangedEnemyStateMgr>("GoblinGrunt", player.transform.position + player.transform.forward * 10f);
		archer.transform.rotation = player.transform.rotation;
		archer.inventory.addItemInstance(ItemDefMgr.getItemDef("LightElmBow"));
		Scenes.runFrames(40);

		// the player's arrow is on its way before it hurts the goblin
		Assert.True(Scenes.press("Attack"));
		Assert.True(Scenes.runUntil(() => arrowFlying(player, archer), 90));
		Assert.Equal((int)archer.getMaxHealth(), archer.currentHealth);
		Assert.True(Scenes.runUntil(() => archer.currentHealth < archer.getMaxHealth(), 30));

		// the archer shoots back the same way
		Assert.True(Scenes.runUntil(() => arrowFlying(archer, player), 300));
		Assert.Equal((int)player.getMaxHealth(), player.currentHealth);
		Assert.True(Scenes.runUntil(() => player.currentHealth < player.getMaxHealth(), 30));
		Assert.Equal(0, Engine.ErrorCount);
	}

	// an arrow in flight from src toward target
	internal static bool arrowFlying(GameActor src, GameActor target)
	{
		foreach (ItemProjectile arrow in Object.FindObjectsOfType<ItemProjectile>()) {
			if (Vector3.Dot(arrow.transform.forward, target.transform.position - src.transform.position) > 0f) {
				return true;
			}
		}
		return false;
	}

	static CombatEvent hit(GameActor src, GameActor target)
	{
		CombatEvent evt = new CombatEvent(src, target, null);
		GameEventMgr.onAttackHit(evt, target);
		return evt;
	}
}
