using UnityEngine;
using Xunit;

// J8 Move, look and camera: the virtual stick moves the player along the camera's view through his
// CharacterController, a swipe turns the view, Dodge steps back, the camera buttons switch modes,
// and under water the breath runs out.
public class MovementTests
{
	static Vector3 flat(Vector3 v)
	{
		v.y = 0f;
		return v.normalized;
	}

	[Fact]
	public void stickMovesAlongTheViewAndASwipeTurnsIt()
	{
		// once the pose the portrait took has played
		GameActor player = Play.newGame(40);
		Vector3 start = player.transform.position;
		Vector3 view = flat(CameraMgr.instance.tCamMain.forward);

		// the stick pushed up, held for a second
		Play.drag(new Vector2(150f, 150f), new Vector2(0f, 20f), 30);
		Vector3 moved = player.transform.position - start;
		Assert.True(moved.magnitude > 2f);
		Assert.True(Vector3.Dot(flat(moved), view) > 0.99f);
		Assert.Equal(start.y, player.transform.position.y, 3);

		// a swipe to the side in the middle of the screen turns the view
		Play.drag(new Vector2(640f, 360f), new Vector2(10f, 0f), 10);
		Vector3 view2 = flat(CameraMgr.instance.tCamMain.forward);
		Assert.True(Vector3.Dot(view, view2) < 0.9f);

		Vector3 start2 = player.transform.position;
		Play.drag(new Vector2(150f, 150f), new Vector2(0f, 20f), 30);
		Assert.True(Vector3.Dot(flat(player.transform.position - start2), flat(CameraMgr.instance.tCamMain.forward)) > 0.99f);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void dodgeStepsBackOnlyFromAStateReadyForIt()
	{
		// once the pose the portrait took has played
		GameActor player = Play.newGame(40);
		Vector3 start = player.transform.position;
		Vector3 back = -flat(player.transform.forward);
		Assert.True(Scenes.press("Dodge"));
		Scenes.runFrames(40);
		Vector3 dodged = player.transform.position;
		Assert.True(Vector3.Distance(start, dodged) > 0.5f);
		Assert.True(Vector3.Dot(flat(dodged - start), back) > 0.99f);

		// a dodge while the last one's animation still plays waits for it to end
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Dodge, null, null, 0, 0f);
		Scenes.runFrames(15);
		Vector3 dodgedAgain = player.transform.position;
		Assert.True(Vector3.Distance(dodged, dodgedAgain) > 0.5f);
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Dodge, null, null, 0, 0f);
		Scenes.runFrames(15);
		Assert.Equal(dodgedAgain, player.transform.position);
		Scenes.runFrames(15);
		PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Dodge, null, null, 0, 0f);
		Scenes.runFrames(15);
		Assert.True(Vector3.Distance(dodgedAgain, player.transform.position) > 0.5f);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void cameraButtonsSwitchTheModes()
	{
		GameActor player = Play.newGame();
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.True(Scenes.press("ToggleCamera"));
		Scenes.runFrames(10);
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		Assert.Equal(player.transform.position + Vector3.up * CameraModeFirst.HEAD_HEIGHT_DEFAULT, CameraMgr.instance.tCamMain.position);

		Assert.True(Scenes.press("ToggleCamera"));
		Scenes.runFrames(10);
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.Equal(1.5f, Vector3.Distance(player.transform.position + PlayerInterface.instance.cameraOffset, CameraMgr.instance.tCamMain.position), 1);

		Assert.True(Scenes.press("CameraOverview"));
		Scenes.runFrames(10);
		Assert.Equal(CameraMgr.Mode.Overview, CameraMgr.instance.cameraModeId);
		Assert.Equal(player.transform.position.y + 20f, CameraMgr.instance.tCamMain.position.y, 1);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void underWaterThePlayerSwimsAndHisBreathRunsOut()
	{
		GameActor player = Play.newGame();
		// a pond whose surface lies 3 m above the player
		GameObject objWater = new GameObject("Pond");
		objWater.layer = MyGameMgr.LAYER_WATER;
		objWater.transform.position = player.transform.position;
		objWater.transform.localScale = new Vector3(20f, 6f, 20f);
		objWater.AddComponent<BoxCollider>().isTrigger = true;
		EnvironmentEffectWater water = objWater.AddComponent<EnvironmentEffectWater>();
		water.prefabWaterRing = new GameObject("WaterRing", typeof(ParticleEmitter));
		Scenes.runFrames(30);
		Assert.True(player.isSwimming);
		Assert.True(player.isUnderwater);
		Assert.True(PlayerInterface.instance.breathStatus.getQuad().isEnabled);

		// the breath lasts BREATH_SECONDS, then he drowns
		int health = player.currentHealth;
		Scenes.runFrames((int)(GameActor.BREATH_SECONDS * 30f));
		Assert.Equal(0, player.getCurrentBreath());
		Assert.True(player.currentHealth < health);

		// on the shore, where the ground rises under the surface, he wades, then walks out and breathes again
		GameObject objShore = new GameObject("Shore");
		objShore.layer = MyGameMgr.LAYER_WORLD;
		objShore.transform.position = objWater.transform.position + new Vector3(10f, 1.25f, 0f);
		objShore.transform.localScale = new Vector3(4f, 2f, 20f);
		objShore.AddComponent<BoxCollider>();
		player.setWorldPositionAndRotation(objShore.transform.position + new Vector3(-1f, -1.25f, 0f), player.transform.rotation);
		Scenes.runFrames(5);
		player.setWorldPositionAndRotation(player.transform.position + Vector3.right * 6f, player.transform.rotation);
		Scenes.runFrames(60);
		Assert.False(player.isSwimming);
		Assert.True(player.getCurrentBreath() > 0);
		Assert.False(PlayerInterface.instance.breathStatus.getQuad().isEnabled);

		// back in the pond he swims again; taken straight out of it, he stops
		player.setWorldPositionAndRotation(objWater.transform.position, player.transform.rotation);
		Scenes.runFrames(30);
		Assert.True(player.isSwimming);
		player.setWorldPositionAndRotation(objWater.transform.position + new Vector3(0f, 0f, 30f), player.transform.rotation);
		Scenes.runFrames(30);
		Assert.False(player.isSwimming);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
