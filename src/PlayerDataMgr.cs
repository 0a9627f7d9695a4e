using UnityEngine;

/// <summary>
/// The player's saved state. Everything goes into one data table (DATA_TABLE_NAME): scene, map,
/// game clock, portrait, position, and the data of the player's managers.
/// </summary>
public class PlayerDataMgr : GameBehaviourPersistent
{
	public static PlayerDataMgr instance;

	public static string DATA_TABLE_NAME = "PlayerData";
	public static string PROP_SCREENSHOT = "Screenshot";
	protected static string PROP_SCENE = "Scene";
	protected static string PROP_MAP_SCENE = "MapScene";
	protected static string PROP_MAP_POS = "MapPos";
	protected static string PROP_GAME_TICK = "GameTick";
	protected static string PROP_GAME_TIME = "GameTime";
	protected static string PROP_HAS_POS = "HasPlayerPos";
	protected static string PROP_PLAYER_POS = "PlayerPos";
	protected static string PROP_PLAYER_ROT = "PlayerRot";
	protected static string PROP_START_OBJECT = "StartObject";

	public AchievementMgr achievementMgr;
	public QuestMgr questMgr;
	public RecipeMgr recipeMgr;

	public string currentScene;		// level scene the player is in
	public string mapScene;			// scene of the local map shown
	public Vector2 mapPos;			// player position on that map
	public byte[] portraitImageData;	// PNG portrait taken after character creation

	// where the player is placed once the saved scene has loaded: the saved position, else the
	// start object of a new game
	public string startObjectName;
	public bool hasPlayerPosition;
	public Vector3 playerPosition;
	public Quaternion playerRotation = Quaternion.identity;

	protected GameActor actor;

	/// <summary>
	/// The actor of the object tagged Player.
	/// </summary>
	public GameActor mainActor {
		get {
			if (actor == null) {
				GameObject obj = GameObject.FindGameObjectWithTag("Player");
				if (obj != null) {
					actor = obj.GetComponent<GameActor>();
				}
			}
			return actor;
		}
		set { actor = value; }
	}

	void Awake()
	{
		instance = this;
		ID = generateID();

		if (achievementMgr == null) {
			achievementMgr = getOrAddComponent<AchievementMgr>();
		}
		if (questMgr == null) {
			questMgr = getOrAddComponent<QuestMgr>();
		}
		if (recipeMgr == null) {
			recipeMgr = getOrAddComponent<RecipeMgr>();
		}

		GameMgr.registerGameBehaviour(this);
	}

	protected T getOrAddComponent<T>() where T : Component
	{
		T c = GetComponent<T>();
		if (c == null) {
			c = gameObject.AddComponent<T>();
		}
		return c;
	}

	public override string generateID()
	{
		return DATA_TABLE_NAME;
	}

	/// <summary>
	/// State of a new game: nothing learned, the clock at the start time, the given scene.
	/// </summary>
	public void resetForNewGame(string sceneName, string startObjectName, int startTick)
	{
		currentScene = sceneName;
		this.startObjectName = startObjectName;
		mapScene = null;
		mapPos = Vector2.zero;
		portraitImageData = null;
		hasPlayerPosition = false;
		MyGameMgr.gameTick = startTick;
		MyGameMgr.gameTimeSeconds = 0f;

		achievementMgr.clear();
		questMgr.clear();
		recipeMgr.clear();
		if (FactionMgr.instance != null) {
			FactionMgr.instance.reset();
		}

		// the character starts over; creating it sets class, attributes and name
		GameActor player = mainActor;
		if (player != null) {
			player.revive();
			player.level = 1;
			player.xp = 0;
			player.listTalentGroupIds.Clear();
			player.inventory.clear();
			if (player.attMgr != null) {
				player.attMgr.attributePointsToSpend = 0;
			}
			if (player.talentMgr != null) {
				player.talentMgr.clear();
				player.talentMgr.talentPointsToSpend = 0;
			}
		}
	}

	public override void onGameSave()
	{
		DataTable dt = getDataTable();

		dt.setString(PROP_SCENE, currentScene != null ? currentScene : string.Empty);
		dt.setString(PROP_MAP_SCENE, mapScene != null ? mapScene : string.Empty);
		dt.setVector3(PROP_MAP_POS, new Vector3(mapPos.x, mapPos.y, 0f));
		dt.setInt(PROP_GAME_TICK, MyGameMgr.gameTick);
		dt.setFloat(PROP_GAME_TIME, MyGameMgr.gameTimeSeconds);
		// the saved games list reads the preview from here, so there is always an entry
		dt.setByteArray(PROP_SCREENSHOT, portraitImageData != null ? portraitImageData : new byte[0]);

		// in a level the player's current place is saved, otherwise the place set for the start
		GameActor player = mainActor;
		bool hasPos = hasPlayerPosition;
		Vector3 pos = playerPosition;
		Quaternion rot = playerRotation;
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY && player != null) {
			hasPos = true;
			pos = player.transform.position;
			rot = player.transform.rotation;
		}
		dt.setString(PROP_START_OBJECT, startObjectName != null ? startObjectName : string.Empty);
		dt.setInt(PROP_HAS_POS, hasPos ? 1 : 0);
		dt.setVector3(PROP_PLAYER_POS, pos);
		dt.setVector3(PROP_PLAYER_ROT, rot.eulerAngles);

		achievementMgr.saveData(dt);
		questMgr.saveData(dt);
		recipeMgr.saveData(dt);
		if (FactionMgr.instance != null) {
			FactionMgr.instance.saveData(dt);
		}

		if (player != null) {
			if (player.attMgr != null) {
				player.attMgr.saveData(dt);
			}
			if (player.talentMgr != null) {
				player.talentMgr.saveData(dt);
			}
			MeshModMgr meshModMgr = getMeshModMgr(player);
			if (meshModMgr != null) {
				meshModMgr.saveData(dt);
			}
		}

		ActionWheel actionWheel = getActionWheel();
		if (actionWheel != null) {
			actionWheel.saveData(dt);
		}
		ActionWheelAnimated actionWheelAnimated = (ActionWheelAnimated)FindObjectOfType(typeof(ActionWheelAnimated));
		if (actionWheelAnimated != null) {
			actionWheelAnimated.saveData(dt);
		}
		ActionPanel actionPanel = (ActionPanel)FindObjectOfType(typeof(ActionPanel));
		if (actionPanel != null) {
			actionPanel.saveData(dt);
		}
	}

	/// <summary>
	/// Managers that merge on load are cleared first, so nothing of the previous game stays.
	/// </summary>
	public override void onGameLoad()
	{
		if (!hasDataTable()) {
			return;
		}
		DataTable dt = getDataTable();

		currentScene = dt.getString(PROP_SCENE, currentScene);
		mapScene = dt.getString(PROP_MAP_SCENE, null);
		if (mapScene == string.Empty) {
			mapScene = null;
		}
		Vector3 v = dt.getVector3(PROP_MAP_POS);
		mapPos = new Vector2(v.x, v.y);
		MyGameMgr.gameTick = dt.getInt(PROP_GAME_TICK, 0);
		MyGameMgr.gameTimeSeconds = dt.getFloat(PROP_GAME_TIME, 0);
		portraitImageData = dt.getByteArray(PROP_SCREENSHOT);
		if (portraitImageData != null && portraitImageData.Length == 0) {
			portraitImageData = null;
		}

		startObjectName = dt.getString(PROP_START_OBJECT, null);
		if (startObjectName == string.Empty) {
			startObjectName = null;
		}
		hasPlayerPosition = dt.getInt(PROP_HAS_POS, 0) == 1;
		if (hasPlayerPosition) {
			playerPosition = dt.getVector3(PROP_PLAYER_POS);
			playerRotation = Quaternion.Euler(dt.getVector3(PROP_PLAYER_ROT));
		}

		achievementMgr.clear();
		achievementMgr.loadData(dt);
		questMgr.clear();
		questMgr.loadData(dt);
		recipeMgr.loadData(dt);
		if (FactionMgr.instance != null) {
			FactionMgr.instance.reset();
			FactionMgr.instance.loadData(dt);
		}

		GameActor player = mainActor;
		if (player != null) {
			if (player.attMgr != null) {
				player.attMgr.loadData(dt);
			}
			if (player.talentMgr != null) {
				player.talentMgr.clear();
				player.talentMgr.loadData(dt);
			}
			MeshModMgr meshModMgr = getMeshModMgr(player);
			if (meshModMgr != null) {
				meshModMgr.loadData(dt);
			}
		}

		ActionWheel actionWheel = getActionWheel();
		if (actionWheel != null) {
			actionWheel.loadData(dt);
		}
		ActionWheelAnimated actionWheelAnimated = (ActionWheelAnimated)FindObjectOfType(typeof(ActionWheelAnimated));
		if (actionWheelAnimated != null) {
			actionWheelAnimated.loadData(dt);
		}
		ActionPanel actionPanel = (ActionPanel)FindObjectOfType(typeof(ActionPanel));
		if (actionPanel != null) {
			actionPanel.loadData(dt);
		}
	}

	protected MeshModMgr getMeshModMgr(GameActor player)
	{
		if (player.gameModel == null) {
			return null;
		}
		return player.gameModel.getCustomHeadMeshModMgr();
	}

	protected ActionWheel getActionWheel()
	{
		if (PlayerInterface.instance != null && PlayerInterface.instance.actionWheel != null) {
			return PlayerInterface.instance.actionWheel;
		}
		return (ActionWheel)FindObjectOfType(typeof(ActionWheel));
	}
}
