/*
 * Builds cut scenes in code as a level would: addCutScene puts a CutSceneSimple on a trigger box
 * 20 units ahead on z, addEvent hangs each event on a named child, and enter walks the player in
 * from outside. Each test starts a new game, drives frames with Scenes.runFrames or runUntil, then
 * checks the inventory, quests, music, achievements and shown GUI, ending with no logged engine
 * errors.
 */
using UnityEngine;
using Xunit;

// J24 Cut scenes: a CutSceneSimple whose trigger the player enters builds its events from its Event*
// children in name order and runs them to the end, once, recording CutScene_<id>; Skip ends it where
// allowSkip is set.
public class CutSceneTests
{
	// A cut scene as a level holds it: a trigger ahead of the player with the CutSceneSimple and its
	// event children.
	static CutSceneSimple addCutScene(string id, bool allowSkip)
	{
		CutSceneSimple cs = Scenes.add<CutSceneSimple>(Scenes.triggerBox("CutScene" + id, new Vector3(0f, 0f, 20f)));
		cs.cutSceneID = id;
		cs.allowSkip = allowSkip;
		return cs;
	}

	/// <summary>
	/// The child's name fixes its place in the sequence, so names must sort in run order, with
	/// Event00 before Event01.
	/// </summary>
	static T addEvent<T>(CutScene cs, string name) where T : CutSceneEventSimple
	{
		return Scenes.add<T>(Scenes.addChild(cs.transform, name));
	}

	// the player steps into the scene's trigger from outside it
	static void enter(CutScene cs)
	{
		GameActor player = PlayerInterface.instance.currentActor;
		// One frame 10 units along x from the trigger puts the player outside it, so each call
		// makes a fresh entry, as the once-only check needs.
		player.setWorldPositionAndRotation(cs.transform.position + new Vector3(10f, 0f, 0f), player.transform.rotation);
		Scenes.runFrames(1);
		player.setWorldPositionAndRotation(cs.transform.position, player.transform.rotation);
		Scenes.runFrames(1);
	}

	[Fact]
	public void enteringTheTriggerRunsTheEventsInNameOrderOnce()
	{
		Play.newGame();
		GameObject camPos = new GameObject("CamPosWell");
		camPos.transform.position = new Vector3(4f, 3f, -2f);
		AudioClip clipWell = new AudioClip();

		CutSceneSimple cs = addCutScene("Well", false);
		// added out of order: the scene sorts them by name
		addEvent<EventDelay>(cs, "Event06").duration = 1f;
		addEvent<EventSetMusic>(cs, "Event05").clipMusic = clipWell;
		addEvent<EventQuest>(cs, "Event04").questId = "RatProblem";
		EventAddItem addItem = addEvent<EventAddItem>(cs, "Event03");
		addItem.itemId = "HealthPotion";
		addItem.giveGold = 10;
		EventShowText text = addEvent<EventShowText>(cs, "Event02");
		text.txtTitle = "The Old Well";
		text.txt = "Something glints at the bottom of the well.";
		text.duration = 2f;
		addEvent<EventCameraPosition>(cs, "Event01").objPositionName = "CamPosWell";
		addEvent<EventCameraMode>(cs, "Event00");
		cs.addDefaultFinalEvents = true;

		Inventory inventory = PlayerInterface.instance.currentActor.inventory;
		int gold = inventory.getGold();
		enter(cs);
		Scenes.runFrames(2);
		Assert.True(CutScene.cutSceneIsRunning);
		// The camera standing at CamPosWell's position shows that Event01 found its object by
		// name.
		Assert.Equal(camPos.transform.position, Camera.main.transform.position);
		Assert.True(Scenes.isShown(CutScene.TAG_GUI_CUT_SEQUENCE));
		Assert.Equal("The Old Well", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		// The potion is still missing because Event03 runs only after Event02's 2-second text.
		Assert.Null(inventory.findItembyId("HealthPotion"));

		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 300));
		Assert.NotNull(inventory.findItembyId("HealthPotion"));
		Assert.Equal(gold + 10, inventory.getGold());
		Assert.True(PlayerDataMgr.instance.questMgr.isStarted("RatProblem"));
		// The music clip from Event05 is checked only after 70 more frames.
		Scenes.runFrames(70);
		Assert.Same(clipWell, MusicMgr.instance.GetComponent<AudioSource>().clip);
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("CutScene_Well"));
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));

		// once only
		enter(cs);
		Scenes.runFrames(5);
		Assert.False(CutScene.cutSceneIsRunning);
		// Still one potion: the second entry did not run Event03 again.
		Assert.Equal(1, inventory.getItemCount("HealthPotion"));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void skipEndsTheSceneOnlyWhereAllowed()
	{
		Play.newGame();
		CutSceneSimple csGate = addCutScene("Gate", false);
		addEvent<EventDelay>(csGate, "Event01").duration = 10f;
		// The first entry is refused while the GateOpen flag is unset; ensureAchievement sets it,
		// and the second entry starts the scene.
		csGate.startCondDef = new ConditionDef[] { new ConditionDef(ConditionDef.ConditionType.FLAG, "GateOpen", null, 0) };
		enter(csGate);
		Scenes.runFrames(2);
		Assert.False(CutScene.cutSceneIsRunning);
		PlayerDataMgr.instance.achievementMgr.ensureAchievement("GateOpen");
		enter(csGate);
		Scenes.runFrames(2);
		// With allowSkip false, Skip is not shown and pressing it fails, so the scene runs its
		// 10-second delay to the end.
		Assert.False(Scenes.isShown(CutScene.TAG_GUI_CUT_SKIP));
		Assert.False(Scenes.press("Skip"));
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 600));

		CutSceneSimple csTower = addCutScene("Tower", true);
		EventShowText text = addEvent<EventShowText>(csTower, "Event01");
		text.txt = "The tower has stood empty for a hundred years.";
		text.duration = 30f;
		addEvent<EventAddItem>(csTower, "Event02").itemId = "Lockpick";
		enter(csTower);
		Scenes.runFrames(2);
		Assert.True(Scenes.isShown(CutScene.TAG_GUI_CUT_SKIP));
		// Skip ends the scene before Event02, so no Lockpick is given, yet CutScene_Tower is still
		// recorded.
		Assert.True(Scenes.press("Skip"));
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.False(Scenes.isShown(CutScene.TAG_GUI_CUT_SKIP));
		Assert.False(Scenes.isShown(CutScene.TAG_GUI_CUT_SEQUENCE));
		Assert.Null(PlayerInterface.instance.currentActor.inventory.findItembyId("Lockpick"));
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("CutScene_Tower"));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
