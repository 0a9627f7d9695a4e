using UnityEngine;
using Xunit;

// J21 NPC AI: the NPCs' state managers (ActorStateMgr subclasses) notice the player, close in and
// fight him, shoot from afar, flee, or follow him and fight his foes.
public class NpcAiTests
{
	[Fact]
	public void meleeEnemySeeingThePlayerClosesInAndHitsHim()
	{
		GameActor player = Play.newGame();
		Vector3 posStart = new Vector3(0f, 0f, 8f);
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", posStart);

		// turned away at 8 m it does not notice him
		Scenes.runFrames(120);
		Assert.Equal(posStart, goblin.transform.position);
		Assert.Null(goblin.actorTarget);

		goblin.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		Assert.True(Scenes.runUntil(() => player.currentHealth < player.getMaxHealth(), 300));
		Assert.Same(player, goblin.actorTarget);
		Assert.True(goblin.getDistance(player) < goblin.maxAttackRange + 0.5f);
		Assert.True(goblin.gameModel.weaponInHand);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void rangedEnemyShootsFromAfar()
	{
		GameActor player = Play.newGame();
		GameActorNpc archer = Scenes.addNpc<ActorRangedEnemyStateMgr>("GoblinGrunt", new Vector3(0f, 0f, 9f));
		archer.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		archer.inventory.addItemInstance(ItemDefMgr.getItemDef("LightElmBow"));

		Assert.True(Scenes.runUntil(() => player.currentHealth < player.getMaxHealth(), 300));
		Assert.True(archer.hasBowEquipped());
		Assert.True(archer.getDistance(player) > 8f);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void friendlyGreetsAnimalFleesPetFollowsAndPetAndAllyFightThePlayersFoe()
	{
		GameActor player = Play.newGame();
		// the clock started again with the engine; a greeting of an earlier run holds none back
		ActorFriendlyStateMgr.timeGlobalNextGreeting = 0f;
		ActorFriendlyStateMgr friendly = Scenes.addNpc<ActorFriendlyStateMgr>("Guard", new Vector3(2f, 0f, 2f)).GetComponent<ActorFriendlyStateMgr>();
		friendly.gameObject.AddComponent<AudioSource>();
		friendly.clipGreeting = new AudioClip();
		friendly.txtGreeting = "Well met.";
		friendly.transform.rotation = Quaternion.LookRotation(-friendly.transform.position);
		Assert.True(Scenes.runUntil(() => MyGameMgr.getInstance().worldText.gameObject.activeSelf, 60));
		Assert.Equal("Well met.", MyGameMgr.getInstance().worldText.textMesh.text);

		GameActorNpc rat = Scenes.addNpc<ActorAnimalStateMgr>("Rat", new Vector3(0f, 0f, 5f));
		ActorPetStateMgr petMgr = Scenes.addNpc<ActorPetStateMgr>("Guard", new Vector3(-3f, 0f, 0f)).GetComponent<ActorPetStateMgr>();
		petMgr.defaultStateId = ActorState.StateId.FOLLOW;
		petMgr.aidPlayerInCombat = true;
		GameActor pet = petMgr.getActor();
		pet.inventory.addItemInstance(ItemDefMgr.getItemDef("RustyDagger"));
		pet.equipMelee();

		Assert.True(Scenes.runUntil(() => rat.getDistance(player) > 9f, 300));

		// the player walks off: the pet keeps up
		player.transform.position = new Vector3(-20f, 0f, 0f);
		Assert.True(Scenes.runUntil(() => pet.getDistance(player) < 6f, 300));

		// a goblin in front of the player becomes his target: the pet joins in, and an ally near by
		// takes on the enemy too
		GameActor ally = Scenes.addNpc<ActorAllyStateMgr>("Guard", player.transform.position + new Vector3(6f, 0f, 0f));
		ally.inventory.addItemInstance(ItemDefMgr.getItemDef("RustyDagger"));
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", player.transform.position + new Vector3(0f, 0f, 3f));
		Assert.True(Scenes.runUntil(() => player.actorTarget == goblin, 30));
		Assert.True(Scenes.runUntil(() => goblin.currentHealth < goblin.getMaxHealth(), 300));
		Assert.Same(goblin, pet.actorTarget);
		Assert.Same(goblin, ally.actorTarget);
		Assert.True(ally.getDistance(goblin) < 3f);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
