using UnityEngine;
using Xunit;

// J30 Factions and jail: the player's arrow hurting a friendly NPC in its way unseen, or his theft
// from an owned chest while sneaking, goes unpunished; a theft or such a hurt in sight of the law
// lowers his rating with the town's law and CutSceneArrest plays the guard's dialog, then
// EvtSendToJail jails him and takes his stolen goods; the jailer's RELEASE_JAIL frees him;
// ADD_FACTION changes the rating MIN/MAX_REPUTATION read, and the ratings are saved and loaded.
public class FactionTests
{
	internal static GameActorNpc addLawNpc(string npcId)
	{
		GameActorNpc npc = Scenes.addNpc<ActorFriendlyStateMgr>(npcId, PlayerInterface.instance.currentActor.myTransform.position + new Vector3(0f, 0f, 2f));
		npc.primaryFaction = FactionMgr.FactionId.CALLAHEIM_LAW;
		Scenes.runFrames(5);
		return npc;
	}

	static bool isOptionShown(string text)
	{
		return findOption(text) != null;
	}

	static SimplePushButton findOption(string text)
	{
		foreach (SimplePushButton btn in GuiDialogOptionPanel.instance.GetComponentsInChildren<SimplePushButton>()) {
			if (btn.isEnabled && btn.elemData1 == "DialogOption" && btn.getTextElement().text == text) {
				return btn;
			}
		}
		return null;
	}

	// Taps through the spoken sections until the options are up or the scene is over.
	internal static void readSections()
	{
		while (Scenes.runUntil(() => Scenes.shownCommands().Contains("TapContinue") || Scenes.shownCommands().Contains("DialogOption") || !CutScene.cutSceneIsRunning, 600)
			&& Scenes.shownCommands().Contains("TapContinue")) {
			Scenes.press("TapContinue");
		}
	}

	static void choose(string text)
	{
		Assert.True(SimpleGUI.instance.pressElement(findOption(text)));
		Scenes.runUntil(() => !Scenes.shownCommands().Contains("DialogOption"), 300);
		readSections();
	}

	internal static void talkTo(GameActorNpc npc)
	{
		npc.SendMessage(SwipeLook.MSG_ACTIVATE);
		Assert.True(Scenes.runUntil(() => CutScene.cutSceneIsRunning, 300));
		readSections();
	}

	internal static void sayBye()
	{
		Assert.True(Scenes.press("Bye"));
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 600));
	}

	// The player shoots at his target; the merchant in the way takes the arrow.
	static void shootPast(GameActorNpc merchant)
	{
		int health = merchant.currentHealth;
		Assert.True(Scenes.press("Attack"));
		Assert.True(Scenes.runUntil(() => merchant.currentHealth < health, 90));
	}

	[Fact]
	public void aSeenCrimeSendsThePlayerToJailAndTheJailerLetsHimOut()
	{
		Play.boot();
		Scenes.press("New");
		Play.createCharacter("Warrior", "Aldo");
		GameActor player = PlayerInterface.instance.currentActor;
		new GameObject("_LocJail").transform.position = new Vector3(20f, 0f, 20f);
		Jail jail = Scenes.add<Jail>(new GameObject("Jail"));
		jail.tRelease = new GameObject("JailExit").transform;
		jail.tRelease.position = new Vector3(26f, 0f, 20f);
		jail.chestBelongings = Scenes.add<LootChest>(new GameObject("EvidenceChest"));
		jail.cellGate = Scenes.add<Gate>(new GameObject("CellGate"));
		jail.cellGate.isOpen = true;
		CutSceneArrest arrest = Scenes.add<CutSceneArrest>(new GameObject("CutSceneArrest"));
		LootChest chest = Scenes.add<LootChest>(new GameObject("MerchantChest"));
		chest.itemIds = new string[] { "Rune2", "Lockpick" };
		chest.isOwned = true;
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("Bread"));
		GameActorNpc merchant = Scenes.addNpc<ActorFriendlyStateMgr>("Merchant", player.myTransform.position + new Vector3(4f, 0f, 0f));
		// a goblin turned away beyond him, which the player shoots at
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", player.myTransform.position + new Vector3(10f, 0f, 0f));
		goblin.transform.rotation = Quaternion.LookRotation(Vector3.right);
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("LightElmBow"));
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "LightElmBow", null, 0, 0f);
		Scenes.runFrames(40);

		// the arrow hurts the merchant in its way, and with no guard about nobody sees it
		shootPast(merchant);
		Scenes.runFrames(60);
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Equal(0, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));

		// in sight of a town guard a sneaking player's theft from the merchant's chest is not seen
		GameActorNpc guard = addLawNpc("TownGuard");
		player.isSneaking = true;
		take(chest, "Lockpick");
		player.isSneaking = false;
		Assert.True(player.inventory.findItembyId("Lockpick").isStolen);
		Scenes.runFrames(5);
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Equal(0, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));

		// an open one turns the town's law against him and the guard arrests him
		take(chest, "Fire Rune");
		Assert.Equal(FactionMgr.RATING_FACTION_HOSTILE, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));
		Assert.True(Scenes.runUntil(() => Scenes.shownCommands().Contains("TapContinue"), 300));
		Assert.Same(guard, arrest.currentNpc);
		Assert.Equal("You are under arrest, thief. Come with me.", GuiCutSequence.instance.elemCutText.getTextElement().text);
		Assert.False(jail.isJailed);
		readSections();
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 600));
		Assert.True(jail.isJailed);
		Assert.Equal(new Vector3(20f, 0f, 20f), player.myTransform.position);
		Assert.Null(player.inventory.findItembyId("Rune2"));
		Assert.Null(player.inventory.findItembyId("Lockpick"));
		Assert.Null(player.inventory.findItembyId("Bread"));
		Assert.NotNull(jail.chestBelongings.getInventory().findItembyId("Bread"));
		Assert.False(jail.cellGate.isOpen);
		Assert.Equal(0, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));

		GameActorNpc jailer = addLawNpc("Jailer");
		talkTo(jailer);
		choose("Let me out of here.");
		sayBye();
		Assert.False(jail.isJailed);
		Assert.Equal(new Vector3(26f, 0f, 20f), player.myTransform.position);
		Assert.NotNull(player.inventory.findItembyId("Bread"));
		Assert.Null(player.inventory.findItembyId("Rune2"));
		Assert.True(jail.cellGate.isOpen);

		// an arrow hurting the merchant in the jailer's sight is a crime too
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "LightElmBow", null, 0, 0f);
		merchant = Scenes.addNpc<ActorFriendlyStateMgr>("Merchant", player.myTransform.position + new Vector3(4f, 0f, 0f));
		goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", player.myTransform.position + new Vector3(10f, 0f, 0f));
		goblin.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Scenes.runFrames(40);
		shootPast(merchant);
		Assert.Equal((int)goblin.getMaxHealth(), goblin.currentHealth);
		Assert.Equal(FactionMgr.RATING_FACTION_HOSTILE, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));
		Assert.True(Scenes.runUntil(() => Scenes.shownCommands().Contains("TapContinue"), 300));
		Assert.Same(jailer, arrest.currentNpc);
		Assert.Equal(0, Engine.ErrorCount);
	}

	// the chest opened, the entry of that label taken
	static void take(LootChest chest, string label)
	{
		chest.gameObject.SendMessage("onActivate");
		Assert.True(Scenes.press(label));
		Assert.True(Scenes.press("TakeItem"));
	}

	[Fact]
	public void addFactionRaisesTheRatingTheReputationConditionsReadAndItIsSaved()
	{
		Play.newGame();
		GameActorNpc jailer = addLawNpc("Jailer");
		talkTo(jailer);
		Assert.True(isOptionShown("I want to help the town watch."));
		Assert.False(isOptionShown("Put in a good word for me."));

		choose("I want to help the town watch.");
		Assert.Equal(30, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));
		Assert.False(isOptionShown("I want to help the town watch."));
		Assert.True(isOptionShown("Put in a good word for me."));
		sayBye();

		string file = FileMgr.instance.getAutoSaveFilename();
		GameState.saveGame(file);
		FactionMgr.instance.setFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW, -50);
		Assert.True(GameState.loadGame(file));
		Assert.Equal(30, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
