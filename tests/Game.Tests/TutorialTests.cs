using UnityEngine;
using Xunit;

// J32 Tutorials: a tutorial a level holds starts when shouldStartTutorial holds and shows its steps'
// hints through InfoPanel in order, each after the player closed the one before; once per game.
public class TutorialTests
{
	static string nextHint()
	{
		Assert.True(Scenes.runUntil(() => Scenes.isShown("GuiInfo"), 120));
		return InfoPanel.instance.txt.text;
	}

	static void closeHint()
	{
		Assert.True(Scenes.press("OK"));
		Assert.False(Scenes.isShown("GuiInfo"));
	}

	[Fact]
	public void inventoryTutorialShowsItsHintsInOrderOnce()
	{
		Play.newGame();
		TutorialInventory tutorial = Scenes.add<TutorialInventory>(new GameObject("TutorialInventory"));
		Assert.Equal("Your portrait shows your health and mana levels.", nextHint());
		Assert.Equal(TutorialStep.TITLE, InfoPanel.instance.elemTitle.getTextElement().text);
		closeHint();
		Assert.Equal("Tap your portrait to view your inventory.", nextHint());
		Assert.True(PlayerInterface.instance.btnInventory.isEnabled);
		closeHint();
		Assert.True(Scenes.runUntil(() => tutorial.isComplete, 60));

		// the next level's copy of it stays quiet
		Scenes.add<TutorialInventory>(new GameObject("TutorialInventory2"));
		Scenes.runFrames(90);
		Assert.False(Scenes.isShown("GuiInfo"));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void tutorialsWaitForTheirConditions()
	{
		GameActor player = Play.newGame();
		TutorialTalking talking = Scenes.add<TutorialTalking>(new GameObject("TutorialTalking"));
		for (int i = 0; i < 2; i++) {
			Scenes.runFrames(60);
			Assert.False(talking.isStarted);
			GameActorNpc bandit = Scenes.addNpc<ActorMeleeEnemyStateMgr>("Bandit", new Vector3(2f * i, 0f, 30f));
			Scenes.runFrames(5);
			bandit.applyHealthChange(-10000f, player);
		}
		Assert.Equal("You can talk to friendly characters by tapping on them.", nextHint());
		closeHint();

		// a tutorial entered through its trigger waits for the player, and for a running cut scene
		TutorialSwimAndClimb swim = Scenes.add<TutorialSwimAndClimb>(Scenes.triggerBox("TutorialSwimAndClimb", player.transform.position + new Vector3(0f, 0f, 20f)));
		swim.startOnEnter = true;
		Scenes.runFrames(60);
		Assert.False(swim.isStarted);
		player.setWorldPositionAndRotation(swim.transform.position, player.transform.rotation);
		Scenes.runFrames(1);
		Assert.Equal("Use the arrows to swim up and down.", nextHint());
		GameObject objScene = Scenes.triggerBox("CutSceneLedge", player.transform.position);
		Scenes.add<CutSceneSimple>(objScene);
		Scenes.add<EventDelay>(Scenes.addChild(objScene.transform, "Event01")).duration = 3f;
		Scenes.runFrames(1);
		closeHint();
		Scenes.runFrames(60);
		Assert.False(Scenes.isShown("GuiInfo"));
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.Equal("Tap on hilighted ledges to climb up.", nextHint());
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
