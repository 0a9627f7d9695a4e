using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's manager on the persistent manager object: game state, game clock, options, layers and
/// tags, scene changes, messages, camera mode stack, fog and world queries, and the shared assets.
/// </summary>
public class MyGameMgr : GameMgr
{
	public enum GlobalState { MAIN_MENU, LOADING, PLAY, ACTIVITY_MODE }
	public enum DetailLevel { Off, Low, Medium, High, Very_High }
	public enum LightingQuality { LOW, MEDIUM, HIGH }

	public static GlobalState globalState = GlobalState.MAIN_MENU;

	// game clock: one tick is a game minute
	public static int TICKS_PER_HOUR = 60;
	public static int TICKS_PER_DAY = 24 * TICKS_PER_HOUR;
	public static int gameTick;
	public static float gameTimeSeconds;		// running game time, for cooldowns

	public static DetailLevel detailLevel = DetailLevel.Very_High;
	public static LightingQuality lightingQuality = LightingQuality.HIGH;
	public static float maxNpcRange = 60f;		// NPCs farther from the player stop their AI

	// options (PlayerPrefs keys and current values)
	public static string OPTION_MUSIC_VOLUME = "OptionMusicVolume";
	public static string OPTION_SENSITIVITY = "OptionSensitivity";
	public static string OPTION_INVERT_Y = "OptionInvertY";
	public static string OPTION_VIRTUAL_BUTTONS = "OptionVirtualButtons";
	public static string OPTION_ACTION_WHEEL_FIXED = "OptionActionWheelFixed";
	public static string OPTION_LANGUAGE = "OptionLanguage";
	public static string OPTION_GRAPHICS_QUALITY = "GraphicQuality";	// the GameVarMgr variable of OptionsPanel
	public static bool optionInvertY = false;
	public static bool optionVirtualButtons = true;
	public static bool optionActionWheelFixed = true;

	public static string PROP_KARMA = "Karma";
	public static string LOG_DATA = "Data";

	// GUI element tags
	public static string TAG_GUI_GAME = "GuiGame";
	public static string TAG_GUI_GAME_OVER = "GuiGameOver";
	public static string TAG_GUI_MAIN_MENU = "GuiMainMenu";
	public static string TAG_GUI_DIALOG_OPTIONS = "GuiDialogOptions";
	public static string TAG_GUI_TRADE = "GuiTrade";
	public static string TAG_GUI_TRADE_SPECIAL = "GuiTradeSpecial";
	public static string TAG_GUI_TRAINING = "GuiTraining";
	public static string TAG_GUI_UNTAGGED = "Untagged";
	public static string TAG_PET = "Pet";

	// layers
	public static int LAYER_DEFAULT = 0;
	public static int LAYER_WATER = 4;
	public static int LAYER_WORLD = 8;
	public static int LAYER_WORLD_OBJECT = 9;
	public static int LAYER_ACTOR = 10;
	public static int LAYER_PLAYER_MODEL = 11;
	public static int LAYER_DEAD = 12;
	public static int LAYER_HIDDEN = 13;
	public static int LAYER_PROJECTILE = 14;
	public static int LAYER_ACTIVATABLE = 15;
	public static int LAYER_WORLD_PHYSICS = 16;
	public static int LAYER_WORLD_OVERLAY = 17;
	public static int LAYER_GUI_TEXTURE = 18;
	public static int LAYER_POST_GUI = 27;
	public static int LAYER_GUI0 = 28;		// four GUI layers, 28 to 31

	// layer masks
	public static int layerMaskWorld = (1 << LAYER_WORLD) | (1 << LAYER_WORLD_OBJECT) | (1 << LAYER_WORLD_PHYSICS);
	public static int layerMaskWorldWithDefault = layerMaskWorld | (1 << LAYER_DEFAULT);
	public static int layerMaskWorldAndActivatableWithDefault = layerMaskWorldWithDefault | (1 << LAYER_ACTIVATABLE);
	public static int layerMaskWorldWithDefaultAndPlayerModel = layerMaskWorldWithDefault | (1 << LAYER_PLAYER_MODEL);
	public static int layerMaskActor = 1 << LAYER_ACTOR;
	public static int layerMaskCancelAutoMove = layerMaskWorldAndActivatableWithDefault | layerMaskActor;

	public static IconConfigMgr gameIconMgr;

	public static float MESSAGE_DURATION = 3f;
	public static float NPC_UPDATE_INTERVAL = 1f;
	public static float WORLD_PROBE_DISTANCE = 1000f;

	// assets (set in the inspector)
	public AudioClip clipCoins;
	public AudioClip clipTake;
	public Texture iconCraft;
	public Texture iconTexCoins;
	public Texture iconTexEmpty;
	public Texture iconTexQuest;
	public Texture iconTexXP;
	public Texture2D iconTexZone;
	public Material matFrozen;
	public Material matOutline;
	public Shader shaderHidden;
	public Shader shaderStealth;
	public Shader shaderTransparent;
	public List<Light> specialLights = new List<Light>();		// lights whose masks LightMgr leaves alone
	public WorldText worldText;
	public GameEffectMgr gameEffectMgr;
	public GuiFader guiFader;
	public SimpleText txtMessage;		// centre screen message; without it messages go to the event log

	public Color defaultFogColor = Color.grey;

	protected bool customFog;
	protected float fogStartSaved;		// the scene's fog range while a custom fog is on
	protected float fogEndSaved;

	protected Stack<CameraMgr.Mode> stackCameraMode = new Stack<CameraMgr.Mode>();
	protected string travelTargetName;		// object the player is placed at after travelling
	protected int messageId;
	protected float timeNextNpcUpdate;
	protected Vector3 posLastNpcUpdate = new Vector3(-99999f, 0f, 0f);
	protected RaycastHit hit;

	public static MyGameMgr getInstance()
	{
		return instance as MyGameMgr;
	}

	protected override void Awake()
	{
		base.Awake();
		if (gameIconMgr == null) {
			gameIconMgr = GetComponent<IconConfigMgr>();
		}
		if (gameEffectMgr == null) {
			gameEffectMgr = new GameEffectMgr();
		}
		applyOptions();
	}

	protected override void Update()
	{
		base.Update();

		if (runUpdate && !paused) {
			gameTimeSeconds += Time.deltaTime;
		}
		if (globalState == GlobalState.PLAY && Time.time >= timeNextNpcUpdate) {
			timeNextNpcUpdate = Time.time + NPC_UPDATE_INTERVAL;
			updateNearbyNpcs(false);
		}
	}

	//---------------------------------------------------------------------------------------------
	// game clock

	protected override void advanceClock()
	{
		if (globalState == GlobalState.PLAY || globalState == GlobalState.ACTIVITY_MODE) {
			gameTick++;
		}
	}

	/// <summary>
	/// 0 at midnight, 0.5 at noon.
	/// </summary>
	public static float getPercentDay()
	{
		return (gameTick % TICKS_PER_DAY) / (float)TICKS_PER_DAY;
	}

	/// <summary>
	/// E.g. "Day 2, 14:05".
	/// </summary>
	public static string getTimeDesc(int tick)
	{
		int day = tick / TICKS_PER_DAY + 1;
		int hour = (tick % TICKS_PER_DAY) / TICKS_PER_HOUR;
		int minute = (tick % TICKS_PER_HOUR) * 60 / TICKS_PER_HOUR;
		return "Day " + day + ", " + hour.ToString("00") + ":" + minute.ToString("00");
	}

	/// <summary>
	/// Advances the clock by whole hours at once (resting); cooldowns run on by the same time.
	/// </summary>
	public void wait(int hours)
	{
		gameTick += hours * TICKS_PER_HOUR;
		gameTimeSeconds += hours * TICKS_PER_HOUR * secondsPerTick;
		notifyGameTick();
	}

	//---------------------------------------------------------------------------------------------
	// rules

	/// <summary>
	/// Total xp at which a level starts: 0, 500, 1500, 3000, ...
	/// </summary>
	public static int getXpForLevel(int level)
	{
		if (level <= 1) {
			return 0;
		}
		return 250 * level * (level - 1);
	}

	/// <summary>
	/// Highest skill value that can be trained at an actor level.
	/// </summary>
	public static int getMaxSkillLevel(int level)
	{
		return Mathf.Min(level * 2, 100);
	}

	public static float getMinValue(float power, float variance)
	{
		return Mathf.Max(1f, Mathf.Floor(power * (1f - variance)));
	}

	public static float getMaxValue(float power, float variance)
	{
		return Mathf.Max(1f, Mathf.Ceil(power * (1f + variance)));
	}

	//---------------------------------------------------------------------------------------------
	// options

	/// <summary>
	/// Takes the stored options into effect.
	/// </summary>
	public void applyOptions()
	{
		optionInvertY = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_INVERT_Y, 0));
		optionVirtualButtons = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_VIRTUAL_BUTTONS, 1));
		optionActionWheelFixed = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_ACTION_WHEEL_FIXED, 1));

		if (MusicMgr.instance != null && MusicMgr.instance.GetComponent<AudioSource>() != null) {
			MusicMgr.instance.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(OPTION_MUSIC_VOLUME, 0.4f);
		}

		int lang = PlayerPrefs.GetInt(OPTION_LANGUAGE, 0);
		if (lang < 0 || lang >= LanguageMgr.Languages.Length) {
			lang = 0;
		}
		LanguageMgr.setCurrentLanguage(LanguageMgr.Languages[lang]);

		// 0 = low .. 3 = very high
		int quality = Mathf.Clamp(PlayerPrefs.GetInt(OPTION_GRAPHICS_QUALITY, 3), 0, 3);
		detailLevel = (DetailLevel)(quality + 1);
		lightingQuality = (LightingQuality)Mathf.Min(quality, (int)LightingQuality.HIGH);

		PlayerPrefs.Save();
	}

	//---------------------------------------------------------------------------------------------
	// scenes

	/// <summary>
	/// Loads a level scene as the player's current scene.
	/// </summary>
	public void loadScene(string sceneName)
	{
		if (!Util.isValid(sceneName)) {
			Debug.LogWarning("loadScene: no scene name");
			return;
		}
		if (PlayerDataMgr.instance != null) {
			PlayerDataMgr.instance.currentScene = sceneName;
		}
		Application.LoadLevel(sceneName);
	}

	/// <summary>
	/// Moves the player to the location after the delay: within the current scene directly, to
	/// another scene through the loader.
	/// </summary>
	public void travelToLocation(LocationDef locDef, float delay)
	{
		if (locDef == null) {
			Debug.LogWarning("travelToLocation: no location");
			return;
		}
		StartCoroutine(doTravelToLocation(locDef, delay));
	}

	protected IEnumerator doTravelToLocation(LocationDef locDef, float delay)
	{
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		travelTargetName = locDef.targetObjectName;

		if (!Util.isValid(locDef.sceneName) || locDef.sceneName == Application.loadedLevelName) {
			placePlayerAtTravelTarget();
			yield break;
		}

		PlayerDataMgr.instance.currentScene = locDef.sceneName;
		globalState = GlobalState.LOADING;
		if (SimpleGUI.instance != null) {
			SimpleGUI.instance.hideAllElements();
		}
		notifyChangeScene();

		DontDestroyOnLoad(gameObject);
		if (PlayerDataMgr.instance.mainActor != null) {
			DontDestroyOnLoad(PlayerDataMgr.instance.mainActor.gameObject);
		}
		if (Camera.main != null) {
			DontDestroyOnLoad(Camera.main.gameObject);
		}
		GameConfig.launchGameLoader();
	}

	protected bool placePlayerAtTravelTarget()
	{
		string targetName = travelTargetName;
		travelTargetName = null;
		if (!Util.isValid(targetName) || PlayerDataMgr.instance == null || PlayerDataMgr.instance.mainActor == null) {
			return false;
		}
		GameObject target = GameObject.Find(targetName);
		if (target == null) {
			Debug.LogWarning("travel target not found: " + targetName);
			return false;
		}
		placePlayer(target.transform.position, Quaternion.Euler(0f, target.transform.eulerAngles.y, 0f));
		return true;
	}

	protected void placePlayer(Vector3 pos, Quaternion rot)
	{
		PlayerDataMgr.instance.mainActor.setWorldPositionAndRotation(pos, rot);
		clearAllNpcTargets();
		updateNearbyNpcs(true);
	}

	/// <summary>
	/// After the player's scene loaded: place the player (travel target, else the saved position,
	/// else the start object of a new game), show the game GUI and fade in.
	/// </summary>
	protected void OnLevelWasLoaded(int level)
	{
		if (PlayerDataMgr.instance == null || Application.loadedLevelName != PlayerDataMgr.instance.currentScene) {
			return;
		}
		if (globalState != GlobalState.PLAY) {
			return;
		}
		if (!placePlayerAtTravelTarget() && PlayerDataMgr.instance.mainActor != null) {
			if (PlayerDataMgr.instance.hasPlayerPosition) {
				placePlayer(PlayerDataMgr.instance.playerPosition, PlayerDataMgr.instance.playerRotation);
			}
			else if (Util.isValid(PlayerDataMgr.instance.startObjectName)) {
				travelTargetName = PlayerDataMgr.instance.startObjectName;
				placePlayerAtTravelTarget();
			}
		}
		PlayerDataMgr.instance.hasPlayerPosition = false;

		if (SimpleGUI.instance != null && !CutScene.cutSceneIsRunning) {
			SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_GAME);
		}
		if (GuiFadeMgr.instance != null) {
			GuiFadeMgr.instance.fadeIn(0.5f, 1f, gameObject);
		}
	}

	public void onFadeInStart()
	{
	}

	public void onFadeInComplete()
	{
		GuiFadeMgr.instance.disableGuiTextureCam();
	}

	/// <summary>
	/// The scene is about to change: what belongs to the old scene is let go.
	/// </summary>
	public void notifyChangeScene()
	{
		unpauseGame();
		stackCameraMode.Clear();
		messageId++;
		if (txtMessage != null) {
			txtMessage.hide(true);
		}
		CutScene.cutSceneIsRunning = false;
		CutScene.currentCutScene = null;
		WorldRegion.lastRegionId = null;
		clearAllNpcTargets();
		customFog = false;
		posLastNpcUpdate = new Vector3(-99999f, 0f, 0f);
	}

	public void returnToMainMenu()
	{
		travelTargetName = null;
		notifyChangeScene();
		if (SimpleGUI.instance != null) {
			SimpleGUI.instance.hideAllElements();
		}
		globalState = GlobalState.MAIN_MENU;
		setRunUpdate(false);
		Application.LoadLevel("MainMenu");
	}

	public void disposeGarbage()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	//---------------------------------------------------------------------------------------------
	// messages

	public void showMessage(string msg)
	{
		showMessage(msg, MESSAGE_DURATION);
	}

	public void showMessage(string msg, float duration)
	{
		startMessage(msg, duration, 0f);
	}

	/// <summary>
	/// The message fades in and out over half a second each.
	/// </summary>
	public void showMessageWithFade(string msg, float duration)
	{
		startMessage(msg, duration, 0.5f);
	}

	protected void startMessage(string msg, float duration, float fadeTime)
	{
		print("message: " + msg);
		if (txtMessage == null) {
			if (GameEventLog.instance != null) {
				GameEventLog.instance.onGameEvent(msg, duration);
			}
			return;
		}
		messageId++;
		StartCoroutine(doShowMessage(msg, duration, fadeTime, messageId));
	}

	// runs on real time, so messages also show while the game is paused
	protected IEnumerator doShowMessage(string msg, float duration, float fadeTime, int id)
	{
		txtMessage.setText(msg);
		txtMessage.setTextAlpha(fadeTime > 0f ? 0f : 1f);
		txtMessage.show(true);
		float t = 0f;
		while (t < duration) {
			if (id != messageId) {
				yield break;
			}
			if (fadeTime > 0f) {
				txtMessage.setTextAlpha(Mathf.Clamp01(Mathf.Min(t, duration - t) / fadeTime));
			}
			yield return null;
			t += Time.unscaledDeltaTime;
		}
		if (id == messageId) {
			txtMessage.hide(true);
		}
	}

	public GuiFader getGuiFader()
	{
		// the fader works on a renderer's colour and shows its element, so both are made with it
		// when none is set
		if (guiFader == null) {
			GameObject obj = new GameObject("GuiFader");
			obj.layer = LAYER_GUI_TEXTURE;
			obj.transform.parent = transform;
			obj.AddComponent<MeshRenderer>();
			obj.AddComponent<SimpleQuad>().startHidden = true;
			guiFader = obj.AddComponent<GuiFader>();
		}
		return guiFader;
	}

	public void invokeCallbackVoid(float delay, System.Action callback)
	{
		StartCoroutine(doInvokeCallbackVoid(delay, callback));
	}

	protected IEnumerator doInvokeCallbackVoid(float delay, System.Action callback)
	{
		yield return new WaitForSeconds(delay);
		callback();
	}

	//---------------------------------------------------------------------------------------------
	// camera

	public void pushCameraMode()
	{
		if (CameraMgr.instance == null) {
			return;
		}
		stackCameraMode.Push(CameraMgr.instance.cameraModeId);
	}

	public void popCameraMode()
	{
		if (stackCameraMode.Count > 0 && CameraMgr.instance != null) {
			CameraMgr.instance.cameraModeId = stackCameraMode.Pop();
		}
	}

	public static void cullLayer(Camera cam, int layer)
	{
		cam.cullingMask &= ~(1 << layer);
	}

	/// <summary>
	/// The day cycle's fog colour with the scene's own fog range.
	/// </summary>
	public void applyDefaultFog()
	{
		RenderSettings.fogColor = defaultFogColor;
		if (customFog) {
			customFog = false;
			RenderSettings.fogStartDistance = fogStartSaved;
			RenderSettings.fogEndDistance = fogEndSaved;
		}
	}

	/// <summary>
	/// A fog of its own, e.g. under water, until applyDefaultFog.
	/// </summary>
	public void applyCustomFog(Color color, float fogStart, float fogEnd)
	{
		if (!customFog) {
			customFog = true;
			fogStartSaved = RenderSettings.fogStartDistance;
			fogEndSaved = RenderSettings.fogEndDistance;
		}
		RenderSettings.fogColor = color;
		RenderSettings.fogStartDistance = fogStart;
		RenderSettings.fogEndDistance = fogEnd;
	}

	//---------------------------------------------------------------------------------------------
	// NPCs

	public void clearAllNpcTargets()
	{
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			if (npc != null) {
				npc.actorTarget = null;
			}
		}
	}

	/// <summary>
	/// NPCs within maxNpcRange of the player run their AI, the others are put to rest. Unless
	/// forced, nothing is done while the player stayed near the place of the last update.
	/// </summary>
	public void updateNearbyNpcs(bool force)
	{
		if (PlayerDataMgr.instance == null || PlayerDataMgr.instance.mainActor == null) {
			return;
		}
		Vector3 posPlayer = PlayerDataMgr.instance.mainActor.transform.position;
		if (!force && Vector3.Distance(posPlayer, posLastNpcUpdate) < 5f) {
			return;
		}
		posLastNpcUpdate = posPlayer;

		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			if (npc == null) {
				continue;
			}
			bool near = Vector3.Distance(npc.transform.position, posPlayer) <= maxNpcRange;
			ActorStateMgr stateMgr = npc.getStateMgr();
			// re-enabling restarts the state machine, so only changes are applied
			if (stateMgr != null && stateMgr.enabled != near) {
				stateMgr.enabled = near;
			}
			ActorController controller = npc.GetComponent<ActorController>();
			if (controller != null && controller.enabled != near) {
				controller.enabled = near;
			}
		}
	}

	//---------------------------------------------------------------------------------------------
	// world queries

	public bool getWorldHeight(Vector3 pos, out float height)
	{
		return getWorldHeight(1f, pos, out height);
	}

	/// <summary>
	/// Height of the world surface below the point heightAbove over pos.
	/// </summary>
	public bool getWorldHeight(float heightAbove, Vector3 pos, out float height)
	{
		if (Physics.Raycast(pos + Vector3.up * heightAbove, -Vector3.up, out hit, WORLD_PROBE_DISTANCE, layerMaskWorldWithDefault)) {
			height = hit.point.y;
			return true;
		}
		height = pos.y;
		return false;
	}

	public bool getWorldNormal(Vector3 pos, out Vector3 normal)
	{
		if (Physics.Raycast(pos + Vector3.up, -Vector3.up, out hit, WORLD_PROBE_DISTANCE, layerMaskWorldWithDefault)) {
			normal = hit.normal;
			return true;
		}
		normal = Vector3.up;
		return false;
	}

	/// <summary>
	/// Whether there is water at pos: the surface height and the depth of the water there (surface
	/// to ground).
	/// </summary>
	public bool isWater(Vector3 pos, out float depth, out float surfaceY)
	{
		depth = 0f;
		surfaceY = pos.y;
		if (!Physics.Raycast(pos + Vector3.up * WORLD_PROBE_DISTANCE * 0.5f, -Vector3.up, out hit, WORLD_PROBE_DISTANCE, 1 << LAYER_WATER)) {
			return false;
		}
		surfaceY = hit.point.y;
		float ground;
		if (getWorldHeight(0f, new Vector3(pos.x, surfaceY, pos.z), out ground)) {
			depth = surfaceY - ground;
		}
		else {
			depth = WORLD_PROBE_DISTANCE;
		}
		return depth > 0f;
	}
}
