using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J14 NPC dialog, J13 Training, J15 Quests and journal: the player taps the trader (SwipeLook's
// activation message), reads his words in GuiCutSequence and answers with the option buttons.
public class DialogTests : System.IDisposable
{
	static HashSet<string> logSeen = new HashSet<string>();

	// the end of a dialog holds back every friendly's greeting for a while of game time, which
	// starts again with the next test
	public void Dispose()
	{
		ActorFriendlyStateMgr.timeGlobalNextGreeting = 0f;
	}

	static void startGame()
	{
		Play.newGame();
		logSeen.Clear();
	}

	// an NPC as a level scene holds it, two metres in front of the player
	static GameActorNpc spawnNpc(string name)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		obj.AddComponent<CharacterController>();
		obj.AddComponent<ActorController>();
		GameActorNpc npc = Scenes.add<GameActorNpc>(obj);
		Scenes.add<ActorFriendlyStateMgr>(obj);
		obj.transform.position = PlayerInterface.instance.currentActor.myTransform.position + new Vector3(0f, 0f, 2f);
		obj.SetActive(true);
		Scenes.runFrames(5);
		return npc;
	}

	static bool shows(string command)
	{
		// the event log is read on every frame a test waits, so no entry passes unseen
		foreach (SimpleGUIElement elem in GameEventLog.instance.elemEvents) {
			logSeen.Add(elem.getTextElement().text);
		}
		return Scenes.shownCommands().Contains(command);
	}

	static void runFrames(int n)
	{
		for (int i = 0; i < n; i++) {
			shows(string.Empty);
			Scenes.runFrames(1);
		}
	}

	// taps through the sections up to the options (or the end), the first tap showing the whole text
	static List<string> readSections()
	{
		List<string> read = new List<string>();
		Scenes.runUntil(() => CutScene.cutSceneIsRunning, 300);
		while (Scenes.runUntil(() => shows("TapContinue") || shows("DialogOption") || !CutScene.cutSceneIsRunning, 900) && shows("TapContinue")) {
			read.Add(GuiCutSequence.instance.elemCutText.getTextElement().text);
			Scenes.press("TapContinue");
			Scenes.press("TapContinue");
		}
		return read;
	}

	static List<string> talkTo(GameActorNpc npc)
	{
		npc.SendMessage(SwipeLook.MSG_ACTIVATE);
		return readSections();
	}

	static List<string> options()
	{
		List<string> list = new List<string>();
		foreach (SimplePushButton btn in GuiDialogOptionPanel.instance.GetComponentsInChildren<SimplePushButton>()) {
			if (btn.isEnabled && btn.elemData1 == "DialogOption") {
				list.Add(btn.getTextElement().text);
			}
		}
		return list;
	}

	static bool choose(string option)
	{
		foreach (SimplePushButton btn in GuiDialogOptionPanel.instance.GetComponentsInChildren<SimplePushButton>()) {
			if (btn.isEnabled && btn.elemData1 == "DialogOption" && btn.getTextElement().text == option) {
				bool taken = SimpleGUI.instance.pressElement(btn);
				Scenes.runUntil(() => !shows("DialogOption"), 300);
				return taken;
			}
		}
		return false;
	}

	static void bye()
	{
		Assert.True(Scenes.press("Bye"));
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 600));
	}

	[Fact]
	public void tappingTheTraderShowsHisWordsAndTheOptionsWhoseConditionsHold()
	{
		startGame();
		GameActorNpc trader = spawnNpc("Trader");
		AchievementMgr achievements = PlayerDataMgr.instance.achievementMgr;

		trader.SendMessage(SwipeLook.MSG_ACTIVATE);
		Assert.True(Scenes.runUntil(() => shows("TapContinue"), 300));
		Assert.Equal("Trader", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		Assert.Equal(new List<string> { "Welcome, traveller. Bread, potions and picks, all at fair prices." }, readSections());
		Assert.Equal(new List<string> { "What is this place?", "Spare a loaf of bread?", "*Rat Problem" }, options());
		Assert.True(shows("Bye"));
		Assert.False(shows("Trade"));

		// the bread option's actions set its flag and give a loaf; its condition then hides it
		Assert.True(choose("Spare a loaf of bread?"));
		Assert.Equal(new List<string> { "Here. Do not tell the others." }, readSections());
		Assert.NotNull(PlayerInterface.instance.currentActor.inventory.findItembyId("Bread"));
		Assert.Equal(new List<string> { "What is this place?", "*Rat Problem" }, options());

		bye();
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		Assert.True(achievements.verifyAchievement("DialogNpc_Trader"));
		Assert.True(achievements.verifyAchievement("DIALOG_TraderGreet"));
		Assert.True(achievements.verifyAchievement("DIALOG_TraderBread"));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void trainingRaisesTheSkillForGoldAndIsRefusedWithoutIt()
	{
		startGame();
		GameActor player = PlayerInterface.instance.currentActor;
		talkTo(spawnNpc("Trader"));

		Assert.True(Scenes.press("Train"));
		Assert.True(Scenes.runUntil(() => Scenes.isShown(MyGameMgr.TAG_GUI_TRAINING), 300));
		Assert.Equal(new List<string> { "Train", "trainDone", "ALCHEMY", "COOKING" }, Scenes.shownCommands());

		Assert.Equal(0, player.inventory.getGold());
		Assert.True(Scenes.press("Train"));
		Assert.True(Scenes.press(DialogOption.CMD_TRAIN_CONFIRM));
		Assert.Equal(0, player.attMgr.getAttributeValueInt(Attribute.AttributeId.ALCHEMY));
		Assert.True(shows("Train") && logSeen.Contains("Not enough gold."));

		// the price shown before the raise is the one taken
		player.inventory.modifyGold(7);
		Assert.True(Scenes.press("COOKING"));
		Assert.True(Scenes.press("Train"));
		Assert.True(Scenes.press(DialogOption.CMD_TRAIN_CONFIRM));
		Assert.Equal(1, player.attMgr.getAttributeValueInt(Attribute.AttributeId.COOKING));
		Assert.Equal(6, player.inventory.getGold());
		Assert.True(shows("Train") && logSeen.Contains("Your skill increased: COOKING"));

		Assert.True(Scenes.press("trainDone"));
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 600));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void ratProblemStartsInTheDialogAdvancesOnTheThirdKillAndPaysOnReturn()
	{
		startGame();
		GameActor player = PlayerInterface.instance.currentActor;
		QuestMgr quests = PlayerDataMgr.instance.questMgr;
		GameActorNpc trader = spawnNpc("Trader");
		trader.primaryFaction = FactionMgr.FactionId.CALLAHEIM_LAW;

		talkTo(trader);
		Assert.True(choose("*Rat Problem"));
		Assert.Equal(new List<string> { "Rats have got into my storeroom.", "Kill three of them and I will pay you." }, readSections());
		Assert.True(quests.isStarted("RatProblem"));
		Assert.Contains("[New Quest]\nRat Problem", logSeen);
		bye();

		// the first step advances only once its condition holds: three rats killed
		for (int i = 0; i < 3; i++) {
			Assert.Equal("KillRats", quests.getQuestInstance("RatProblem").getCurrentStep().stepName);
			spawnNpc("Rat").applyHealthChange(-1000f, player);
			runFrames(30);
		}
		Assert.Equal("Return", quests.getQuestInstance("RatProblem").getCurrentStep().stepName);
		Assert.Contains("[Quest Update: Rat Problem]\nReturn to the trader", logSeen);

		// the quest tab lists it with its journal and goals; tracked, it points the marker at the trader
		Assert.True(Scenes.press("Quests"));
		Assert.True(Scenes.press("RatProblem"));
		GuiQuestList list = Object.FindObjectOfType<GuiQuestList>();
		Assert.Contains("The trader wants three rats in his storeroom killed.", list.txtQuestSteps.text);
		Assert.Contains("The rats are dead. Time to tell the trader.", list.txtQuestSteps.text);
		Assert.Equal("[Ready to Complete]", list.txtGoals.text);
		Assert.True(Scenes.press("TrackQuest"));
		Assert.Equal("RatProblem", quests.getTrackedQuestId());
		Assert.Same(trader.gameObject, quests.getTrackedQuestMarker());
		Assert.True(Scenes.press("CloseQuests"));

		// back at the trader the quest completes with its rewards
		int xp = player.xp;
		talkTo(trader);
		Assert.True(choose("*Rat Problem"));
		Assert.Equal(new List<string> { "Thank you, the storeroom is quiet again.", "Here is your reward." }, readSections());
		Assert.True(quests.isComplete("RatProblem"));
		Assert.Contains("[Quest Complete]\nRat Problem", logSeen);
		Assert.Equal(20, player.inventory.getGold());
		Assert.Equal(5, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.CALLAHEIM_LAW));
		Assert.True(player.xp > xp);
		Assert.NotNull(player.inventory.findItembyId("HealthPotion"));
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("DIALOG_RatProblem"));
		Assert.Equal(new List<string> { "What is this place?", "Spare a loaf of bread?" }, options());
		bye();
		Assert.Equal("TraderQuestDone", trader.getNpcDef().getCurrentDialogId());
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void ferrymanOptionsPayStartTheQuestThenTakeTheFareAndTravel()
	{
		startGame();
		GameActor player = PlayerInterface.instance.currentActor;
		QuestMgr quests = PlayerDataMgr.instance.questMgr;
		GameActorNpc ferryman = spawnNpc("Ferryman");
		int xp = player.xp;

		// the first option's actions give gold and XP and start the quest, whose start shows the second
		talkTo(ferryman);
		Assert.Equal(new List<string> { "Any work for me?" }, options());
		Assert.True(choose("Any work for me?"));
		Assert.Equal(new List<string> { "Mend my nets. Here is something for your trouble." }, readSections());
		Assert.Equal(10, player.inventory.getGold());
		Assert.True(player.xp > xp);
		Assert.Equal("Fare", quests.getQuestInstance("FerryFare").getCurrentStep().stepName);
		Assert.Equal(new List<string> { "Take me across. (Pay 15 gold)" }, options());

		// the fare is 15: with 10 gold the option stops at the warning, nothing paid or advanced
		Assert.True(choose("Take me across. (Pay 15 gold)"));
		Assert.Equal("Not enough gold", GuiCutSequence.instance.elemCutText.getTextElement().text);
		Assert.True(Scenes.runUntil(() => !shows("TapContinue") && !CutScene.cutSceneIsRunning, 600));
		Assert.Contains("[New Quest]\nFerry Fare", logSeen);
		Assert.Equal(10, player.inventory.getGold());
		Assert.Equal("Fare", quests.getQuestInstance("FerryFare").getCurrentStep().stepName);

		// with the fare the option pays it, sets the quest's step and travels when the dialog ends
		player.inventory.modifyGold(5);
		talkTo(ferryman);
		Assert.True(choose("Take me across. (Pay 15 gold)"));
		Assert.Equal(new List<string> { "Hold on tight." }, readSections());
		Assert.Equal(0, player.inventory.getGold());
		Assert.Equal("Cross", quests.getQuestInstance("FerryFare").getCurrentStep().stepName);
		bye();
		Assert.True(Scenes.runUntil(() => Application.loadedLevelName == "ArchmageFinal" && Scenes.isSettled(), 600));
		Scenes.runFrames(30);
		Assert.Equal(GameObject.Find("PlayerStart").transform.position, player.transform.position);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void abandoningAQuestAsksForConfirmationThenDropsIt()
	{
		startGame();
		QuestMgr quests = PlayerDataMgr.instance.questMgr;
		talkTo(spawnNpc("Trader"));
		Assert.True(choose("*Rat Problem"));
		readSections();
		bye();

		Assert.True(Scenes.press("Quests"));
		Assert.True(Scenes.press("RatProblem"));
		Assert.False(shows("AbandonQuestConfirm"));
		Assert.True(Scenes.press("AbandonQuest"));
		Assert.True(quests.isStarted("RatProblem"));
		Assert.True(Scenes.press("AbandonQuestConfirm"));
		Assert.False(quests.isStarted("RatProblem"));
		Assert.False(shows("RatProblem"));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
