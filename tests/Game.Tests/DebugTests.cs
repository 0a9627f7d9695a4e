using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J33 Debug tools: a level run on its own with a DebugGame goes on to StartGame, and Quickstart then
// starts the game there with DebugGame's class, level, items and quests; the item browser, opened
// from the talent groups, adds the item chosen.
public class DebugTests
{
	[Fact]
	public void quickstartFromADebugLevelStartsThereAndTheBrowserAddsItems()
	{
		Play.reset();
		// the level as its scene holds it: its DebugGame where the player is to start
		Engine.RegisterScene("DebugArena", () => {
			GameObject obj = new GameObject("DebugGame");
			obj.SetActive(false);
			obj.transform.position = new Vector3(12f, 0f, -4f);
			obj.transform.eulerAngles = new Vector3(0f, 90f, 0f);
			DebugGame debug = Scenes.add<DebugGame>(obj);
			debug.classId = "Ranger";
			debug.items = new string[] { "GemSword", "HealthPotion" };
			QuestDebug quest = new QuestDebug();
			quest.questId = "RatProblem";
			debug.questDebugData = new QuestDebug[] { quest };
			obj.SetActive(true);
		});
		Scenes.boot("DebugArena");
		Assert.True(Scenes.isMainMenuShown());

		Assert.True(Scenes.press("Quickstart"));
		Assert.True(GameConfig.enableDebug);
		Assert.Equal("DebugArena", Application.loadedLevelName);
		GameActor player = PlayerInterface.instance.currentActor;
		Assert.Equal(new Vector3(12f, 0f, -4f), player.transform.position);
		Assert.Equal("Ranger", player.classId);
		Assert.Equal(new List<string> { "Ranger" }, player.listTalentGroupIds);
		Assert.Equal(10, player.level);
		Assert.NotNull(player.inventory.findItembyId("GemSword"));
		Assert.NotNull(player.inventory.findItembyId("HealthPotion"));
		Assert.NotNull(PlayerDataMgr.instance.questMgr.getQuestInstance("RatProblem"));

		// with more than one talent group the Talents button shows the groups and the browser
		player.listTalentGroupIds.Add("Warrior");
		Assert.True(Scenes.press("Talents"));
		Assert.True(Scenes.press("BrowseItems"));
		Assert.True(Scenes.isShown("GuiBrowseItems"));
		Assert.False(Scenes.press("TakeItem"));
		Assert.True(Scenes.press("Bread"));
		Assert.True(Scenes.press("TakeItem"));
		Assert.NotNull(player.inventory.findItembyId("Bread"));
		Assert.Equal(0, Engine.ErrorCount);

		GameConfig.DEBUG_GAME_START_SCENE = null;
		GameConfig.debugItems = null;
		GameConfig.debugQuestData = null;
	}
}
