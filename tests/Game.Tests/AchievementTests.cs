using System.Linq;
using UnityEngine;
using Xunit;

// J22 Achievements: AchievementMgr counts kills, dialogs, cut scenes and locations and keeps them in
// the saved game; with no signed-in user nothing is reported to Social.
public class AchievementTests
{
	// each at its own place, as a level's goblins stand (an NPC's saved state is keyed by it)
	static void killGoblin(int index)
	{
		GameActor player = PlayerInterface.instance.currentActor;
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", new Vector3(2f * index, 0f, 30f));
		Scenes.runFrames(5);
		goblin.applyHealthChange(-10000f, player);
	}

	[Fact]
	public void killsDialogsCutScenesAndLocationsAreCountedAndSaved()
	{
		Play.newGame();
		AchievementMgr ach = PlayerDataMgr.instance.achievementMgr;
		Vector3 pos = PlayerInterface.instance.currentActor.transform.position;
		killGoblin(0);
		killGoblin(1);
		// the player stands in the location's and the cut scene's triggers
		Scenes.add<WorldLocation>(Scenes.triggerBox("LocHouse", pos)).locationId = "PlayerHouse";
		Scenes.add<CutSceneSimple>(Scenes.triggerBox("CutSceneArrival", pos)).cutSceneID = "Arrival";
		Scenes.runFrames(1);
		Assert.True(Scenes.runUntil(() => !CutScene.cutSceneIsRunning, 300));
		FactionTests.talkTo(FactionTests.addLawNpc("Jailer"));
		FactionTests.sayBye();

		Assert.Equal(2, ach.getAchievementQuantity("KILL_GoblinGrunt"));
		Assert.True(ach.verifyAchievement("LOCATION_PlayerHouse"));
		Assert.True(ach.verifyAchievement("CutScene_Arrival"));
		Assert.True(ach.verifyAchievement("DIALOG_JailerTalk"));

		string file = FileMgr.instance.getAutoSaveFilename();
		GameState.saveGame(file);
		killGoblin(2);
		Assert.Equal(3, ach.getAchievementQuantity("KILL_GoblinGrunt"));
		Assert.True(GameState.loadGame(file));
		Assert.Equal(2, ach.getAchievementQuantity("KILL_GoblinGrunt"));
		Assert.True(ach.verifyAchievement("LOCATION_PlayerHouse"));
		Assert.True(ach.verifyAchievement("CutScene_Arrival"));
		Assert.True(ach.verifyAchievement("DIALOG_JailerTalk"));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void withNoSignedInUserNothingIsReported()
	{
		Play.newGame();
		AchievementMgr ach = PlayerDataMgr.instance.achievementMgr;
		AchievementMgr.isSocialActive = true;
		try {
			for (int i = 0; i < 10; i++) {
				killGoblin(i);
			}
		}
		finally {
			AchievementMgr.isSocialActive = false;
		}
		Assert.Equal(10, ach.getAchievementQuantity("KILL_GoblinGrunt"));
		Assert.False(ach.verifyAchievement("SOCIAL_KILL_GoblinGrunt"));
		Assert.DoesNotContain(GameEventLog.instance.elemEvents, e => e.getTextElement() != null && e.getTextElement().text.Contains("NEW ACHIEVEMENT"));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
