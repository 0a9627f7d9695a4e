using UnityEngine;
using Xunit;

// J34 HUD and event log: MyGameMgr.showMessage puts its message in the event log, which stacks the
// newest in its slots and slides them out once their time is up; the status bars show the player's
// health, mana and progress to the next level and the target's health.
public class HudTests
{
	static string logText(int slot)
	{
		return GameEventLog.instance.elemEvents[slot].getTextElement().text;
	}

	// the share of its quad the HUD's bar draws
	static float fill<T>() where T : StatusBar
	{
		T bar = System.Array.Find(Object.FindObjectsOfType<T>(), b => b.transform.parent.tag == MyGameMgr.TAG_GUI_GAME);
		Vector3[] v = bar.GetComponent<MeshFilter>().sharedMesh.vertices;
		return (v[2].x - v[0].x) / bar.getQuad().size.x;
	}

	[Fact]
	public void messagesStackInTheEventLogAndLeaveAfterTheirTime()
	{
		// once the house start's messages have left
		Play.newGame(30 * 10);
		float xShown = GameEventLog.instance.elemEvents[0].transform.position.x + 12f;

		MyGameMgr.getInstance().showMessage("The door is locked.");
		Scenes.runFrames(30);
		Assert.Equal("The door is locked.", logText(0));
		Assert.True(GameEventLog.instance.elemEvents[0].isEnabled);

		// three slots: a fourth message pushes the oldest out
		MyGameMgr.getInstance().showMessage("You found 5 gold.");
		MyGameMgr.getInstance().showMessage("Quest updated.");
		MyGameMgr.getInstance().showMessage("Level up!");
		Scenes.runFrames(30);
		Assert.Equal("You found 5 gold.", logText(0));
		Assert.Equal("Quest updated.", logText(1));
		Assert.Equal("Level up!", logText(2));
		Assert.True(GameEventLog.instance.elemEvents[2].transform.position.x > xShown - 1f);

		// each stays at least two seconds after the one before it, then all slide out
		Scenes.runFrames(30 * 10);
		for (int i = 0; i < 3; i++) {
			Assert.True(GameEventLog.instance.elemEvents[i].transform.position.x < xShown - 10f);
		}
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void statusBarsShowHealthManaXpAndTheTargetsHealth()
	{
		GameActor player = Play.newGame();
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", new Vector3(0f, 0f, 200f));
		Scenes.runFrames(40);
		Assert.Equal(1f, fill<StatusBarHealth>(), 2);
		Assert.Equal(0f, fill<StatusBarXP>(), 2);

		player.currentHealth = (int)(player.getMaxHealth() / 2);
		player.currentMana = (int)(player.getMaxMana() / 4);
		player.xp = MyGameMgr.getXpForLevel(2) * 3 / 5;
		goblin.currentHealth = (int)(goblin.getMaxHealth() * 0.3f);
		player.actorTarget = goblin;
		Scenes.runFrames(40);

		Assert.InRange(fill<StatusBarHealth>(), 0.45f, 0.55f);
		Assert.InRange(fill<StatusBarMana>(), 0.2f, 0.3f);
		Assert.InRange(fill<StatusBarXP>(), 0.55f, 0.65f);
		Assert.InRange(fill<StatusBarTargetHealth>(), 0.25f, 0.35f);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
