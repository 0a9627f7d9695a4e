using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game setup: new game, loading a save, the loader scene, the save description and scene info,
/// and the debug start values a level run on its own records.
/// </summary>
public class GameConfig
{
	public static bool enableDebug;
	public static bool linkToTarget;		// while set, regions show no location messages

	// debug start (DebugGame copies these when a level is run directly)
	public static string DEBUG_GAME_START_SCENE;
	public static Vector3 DEBUG_GAME_START_POS;
	public static float DEBUG_GAME_START_FACING;
	public static int DEBUG_GAME_START_LEVEL = 10;
	public static string DEBUG_GAME_CLASS_ID = "Warrior";
	public static string DEBUG_GAME_MODEL_NAME = "humanMale";
	public static QuestDebug[] debugQuestData;
	public static string[] debugItems;
	public static int debugReputation;

	public static string NEW_GAME_LOCATION = "PlayerHouse";		// location (LocationDef id) a new game starts at
	public static int NEW_GAME_START_TICK = 8 * MyGameMgr.TICKS_PER_HOUR;				// 08:00 on day 1
	public static string LOADER_SCENE = "GameLoader";

	public static List<SceneInfo> listSceneInfo = new List<SceneInfo>() {
		new SceneInfo("PlayerHouse", true)
	};

	protected static char DESC_SEPARATOR = '\n';

	/// <summary>
	/// Starts a new game in the auto save slot: the player's state is reset and the auto save is
	/// written, so the new game is then loaded like any save.
	/// </summary>
	public static void createNewGame()
	{
		bool debugStart = enableDebug && Util.isValid(DEBUG_GAME_START_SCENE);
		string scene = NEW_GAME_LOCATION;
		string startObjectName = null;
		LocationDef locDef = LocationDefMgr.getLocationDef(NEW_GAME_LOCATION);
		if (locDef != null) {
			scene = locDef.sceneName;
			startObjectName = locDef.targetObjectName;
		}
		if (debugStart) {
			scene = DEBUG_GAME_START_SCENE;
			startObjectName = null;
		}

		GameDataMgr.dataMgr.clearAllData();
		PlayerDataMgr.instance.resetForNewGame(scene, startObjectName, NEW_GAME_START_TICK);

		GameActor player = PlayerDataMgr.instance.mainActor;

		if (debugStart) {
			PlayerDataMgr.instance.hasPlayerPosition = true;
			PlayerDataMgr.instance.playerPosition = DEBUG_GAME_START_POS;
			PlayerDataMgr.instance.playerRotation = Quaternion.Euler(0f, DEBUG_GAME_START_FACING, 0f);
			applyDebugData(player);
		}

		GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
	}

	protected static void applyDebugData(GameActor player)
	{
		// the class and its talent groups, as choosing the class in character creation gives them
		CharClassDef classDef = Util.isValid(DEBUG_GAME_CLASS_ID) ? ClassDefMgr.getCharClassDef(DEBUG_GAME_CLASS_ID) : null;
		if (classDef != null) {
			player.classId = DEBUG_GAME_CLASS_ID;
			player.listTalentGroupIds.Clear();
			player.listTalentGroupIds.AddRange(classDef.abilityGroups);
		}
		player.setLevel(DEBUG_GAME_START_LEVEL);
		if (Util.isValid(DEBUG_GAME_MODEL_NAME)) {
			player.modelId = DEBUG_GAME_MODEL_NAME;
		}
		if (debugQuestData != null) {
			foreach (QuestDebug qd in debugQuestData) {
				if (qd == null || !Util.isValid(qd.questId)) {
					continue;
				}
				if (qd.activeSteps != null && qd.activeSteps.Length > 0) {
					PlayerDataMgr.instance.questMgr.addQuest(qd.questId, qd.activeSteps[0]);
				}
				else {
					PlayerDataMgr.instance.questMgr.addQuest(qd.questId);
				}
				QuestInstance qi = PlayerDataMgr.instance.questMgr.getQuestInstance(qd.questId);
				if (qi == null) {
					continue;
				}
				for (int i = 1; qd.activeSteps != null && i < qd.activeSteps.Length; i++) {
					qi.addActiveStep(qd.activeSteps[i]);
				}
				qi.isComplete = qd.isCompleted;
			}
		}
		if (debugItems != null) {
			foreach (string itemId in debugItems) {
				ItemDef def = ItemDefMgr.getItemDef(itemId);
				if (def != null) {
					player.inventory.addItemInstance(def);
				}
			}
		}
	}

	/// <summary>
	/// Loads a save; without a file name the most recent save, and without a save a new game.
	/// </summary>
	public static void loadGame(string filename)
	{
		if (filename == null) {
			filename = FileMgr.instance.getMostRecentFileLocal();
		}
		if (filename == null) {
			createNewGame();
			filename = FileMgr.instance.getAutoSaveFilename();
		}
		MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
		if (!GameState.loadGame(filename)) {
			Debug.LogWarning("loadGame: not a valid saved game: " + filename);
		}
	}

	/// <summary>
	/// The loader scene then loads PlayerDataMgr.currentScene.
	/// </summary>
	public static void launchGameLoader()
	{
		Application.LoadLevel(LOADER_SCENE);
	}

	//---------------------------------------------------------------------------------------------
	// save description: name, game time, level and location, one a line

	public static string getSaveGameDesc()
	{
		GameActor player = PlayerDataMgr.instance.mainActor;
		string name = player != null ? player.name : string.Empty;
		string level = player != null ? player.level.ToString() : "1";
		return name + DESC_SEPARATOR + MyGameMgr.getTimeDesc(MyGameMgr.gameTick) + DESC_SEPARATOR + level + DESC_SEPARATOR + getLocationName();
	}

	protected static string getLocationName()
	{
		LocationDef locDef = null;
		if (Util.isValid(WorldRegion.lastRegionId)) {
			locDef = LocationDefMgr.getLocationDef(WorldRegion.lastRegionId);
		}
		if (locDef == null) {
			foreach (LocationDef def in LocationDefMgr.getAllLocationDefs()) {
				if (def.sceneName == PlayerDataMgr.instance.currentScene) {
					locDef = def;
					break;
				}
			}
		}
		if (locDef != null && Util.isValid(locDef.getText())) {
			return locDef.getText();
		}
		return PlayerDataMgr.instance.currentScene != null ? PlayerDataMgr.instance.currentScene : string.Empty;
	}

	protected static string extractDescPart(string desc, int index)
	{
		if (desc == null) {
			return string.Empty;
		}
		string[] parts = desc.Split(DESC_SEPARATOR);
		if (index < parts.Length) {
			return parts[index];
		}
		return string.Empty;
	}

	public static string extractPlayerName(string desc)
	{
		return extractDescPart(desc, 0);
	}

	public static string extractGameTime(string desc)
	{
		return extractDescPart(desc, 1);
	}

	public static string extractPlayerLevel(string desc)
	{
		return extractDescPart(desc, 2);
	}

	public static string extractPlayerLocation(string desc)
	{
		return extractDescPart(desc, 3);
	}

	//---------------------------------------------------------------------------------------------

	/// <summary>
	/// Null for scenes the game has no info on.
	/// </summary>
	public static SceneInfo getSceneInfo(string sceneName)
	{
		foreach (SceneInfo info in listSceneInfo) {
			if (info.sceneName == sceneName) {
				return info;
			}
		}
		return null;
	}
}
