using UnityEngine;

/// <summary>
/// The player's actor: it lives through scene loads, moves itself from PlayerInterface's input and
/// drives the camera after moving.
/// </summary>
public class GameActorPlayer : GameActor
{
	/// <summary>
	/// Real time of the last level load, so triggers can ignore what the arrival itself touched.
	/// </summary>
	public static float timeLevelLoaded;
	/// <summary>
	/// Seconds after a level load before GUI panels may open.
	/// </summary>
	public static float GUI_READY_DELAY = 1f;

	/// <summary>
	/// Game time from which the GUI may open.
	/// </summary>
	public float timeGuiReady;

	protected bool combatMusicOn;

	protected override void Awake()
	{
		base.Awake();
		if (primaryFaction == FactionMgr.FactionId.NONE)
		{
			primaryFaction = FactionMgr.FactionId.PLAYER;
		}
		// every attribute, as a missing one reads 0 whatever modifies it: the base ones the class
		// sets, the bonuses talents and effects add, and the crafting skills trainers raise
		for (Attribute.AttributeId id = Attribute.AttributeId.STRENGTH; id < Attribute.AttributeId.LAST; id++)
		{
			attMgr.getAttribute(id, true);
		}
	}

	/// <summary>
	/// One table for the player, whatever the scene.
	/// </summary>
	public override string generateID()
	{
		return ID_PREFIX + "Player";
	}

	void OnLevelWasLoaded(int levelIndex)
	{
		timeLevelLoaded = Time.realtimeSinceStartup;
		timeGuiReady = Time.time + GUI_READY_DELAY;
		// What belonged to the old scene is gone.
		objClimbTarget = null;
		waterEffect = null;
		isSwimming = false;
		isUnderwater = false;
		isClimbing = false;
		platformMove = Vector3.zero;
		moveY = 0f;
		actorTarget = null;
	}

	void LateUpdate()
	{
		if (CameraMgr.instance == null || PlayerInterface.instance == null || PlayerInterface.instance.currentActor != this)
		{
			return;
		}
		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY)
		{
			return;
		}
		// the combat music plays while the player fights
		if (isInCombat() != combatMusicOn && MusicMgr.instance != null)
		{
			combatMusicOn = !combatMusicOn;
			if (combatMusicOn)
			{
				MusicMgr.instance.playCombatMusic();
			}
			else
			{
				MusicMgr.instance.stopCombatMusic();
			}
		}
		CameraMgr.instance.cameraMode.update();
	}

	/// <summary>
	/// Moves the player; with resetCamera the camera turns to the new facing and snaps behind.
	/// </summary>
	public void setWorldPositionAndRotation(Vector3 pos, Quaternion rot, bool resetCamera)
	{
		setWorldPositionAndRotation(pos, rot);
		if (!resetCamera || PlayerInterface.instance == null || CameraMgr.instance == null)
		{
			return;
		}
		Transform tCamControl = PlayerInterface.instance.getCamControlTransform();
		if (tCamControl != null)
		{
			tCamControl.rotation = rot;
		}
		CameraMgr.instance.cameraMode.onReset();
	}
}
