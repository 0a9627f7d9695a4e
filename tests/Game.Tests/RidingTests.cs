/*
 * Tests riding a mount and steering a ship at the Harbour. Both tests start from startAtHarbour,
 * which begins a new game, checks that activating a Vehicle in the start scene leaves the player
 * on foot, then travels to the Harbour. The horse test rides with auto-move and dismounts with
 * Dodge. The galleon test steers with a touch drag and checks the camera mode on entering and
 * leaving the helm.
 */
using UnityEngine;
using Xunit;

// J29 Riding and sailing: activating a mount (Vehicle) puts the player in the saddle where
// canRideHere allows it; the stick rides it, Dodge sets him down. At the Galleon's helm the stick
// turns the ship.
public class RidingTests
{
	static GameActor startAtHarbour()
	{
		GameActor player = Play.newGame();

		// indoors there is no riding
		GameObject horse = new GameObject("Horse", typeof(BoxCollider), typeof(Vehicle));
		horse.SendMessage("onActivate");
		Assert.False(player.isRiding);

		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("Harbour"), 0f);
		// Waits for both the level name and the game GUI, giving up after 300 frames.
		Assert.True(Scenes.runUntil(() => Application.loadedLevelName == "Harbour" && Scenes.isShown(MyGameMgr.TAG_GUI_GAME), 300));
		return player;
	}

	[Fact]
	public void mountCarriesThePlayerAndDodgeSetsHimDown()
	{
		GameActor player = startAtHarbour();
		GameObject horse = new GameObject("Horse", typeof(BoxCollider), typeof(Vehicle));
		// Placing the horse 2 m aside lets the mount check see the player moved onto it.
		horse.transform.position = player.transform.position + new Vector3(2f, 0f, 0f);

		horse.SendMessage("onActivate");
		Assert.True(player.isRiding);
		Assert.Equal(CameraMgr.Mode.Ride, CameraMgr.instance.cameraModeId);
		Assert.Equal(horse.transform.position, player.transform.position);

		Vector3 posMounted = player.transform.position;
		// This is 60 frames of forward stick, compared against RUN_SPEED * 2f, which is two
		// seconds of running at the 30 frames a second the rest test also assumes.
		PlayerInterface.instance.processAutoMove(Vector2.up);
		Scenes.runFrames(60);
		PlayerInterface.instance.clearAutoMove();
		// faster than running
		Assert.True(Vector3.Distance(posMounted, player.transform.position) > GameActor.RUN_SPEED * 2f);
		Assert.Equal(player.transform.position, horse.transform.position);

		Assert.True(Scenes.press("Dodge"));
		Assert.False(player.isRiding);
		Assert.Null(horse.transform.parent);
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Vector3 posHorse = horse.transform.position;
		Scenes.runFrames(30);
		Assert.Equal(posHorse, horse.transform.position);
		Assert.True(Vector3.Distance(player.transform.position, posHorse) > 0.5f);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void atTheGalleonsHelmTheStickTurnsTheSailingShip()
	{
		GameActor player = startAtHarbour();
		Galleon galleon = new GameObject("Galleon", typeof(Galleon)).GetComponent<Galleon>();
		// The mode is saved so the exit can be checked against it rather than a fixed mode.
		CameraMgr.Mode modeBefore = CameraMgr.instance.cameraModeId;

		galleon.SendMessage("onActivate");
		Assert.True(Galleon.isSailing);
		Assert.Equal(CameraMgr.Mode.Sail, CameraMgr.instance.cameraModeId);
		Vector3 posPlayer = player.transform.position;
		// The finger moves 20 pixels right per frame for 90 frames, from x 150 to x 1950.
		Play.drag(new Vector2(150f, 150f), new Vector2(20f, 0f), 90);
		Assert.InRange(galleon.transform.eulerAngles.y, 5f, 10f);
		Assert.True(galleon.transform.position.magnitude > 1f);
		// the stick steers the ship, not the player
		Assert.Equal(posPlayer, player.transform.position);

		// A second activation leaves the helm.
		galleon.SendMessage("onActivate");
		Assert.False(Galleon.isSailing);
		Assert.Equal(modeBefore, CameraMgr.instance.cameraModeId);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
