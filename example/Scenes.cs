using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// What the Unity player and the game's scenes hold: the first scene (the manager object that
/// StartGame keeps alive with the HUD panels under it, the player, the main camera, StartGame),
/// the MainMenu scene, the loader scene and the level scenes' start objects. It runs the frames and
/// takes presses as the command (elemData1) of a shown button.
/// </summary>
public static class Scenes
{
	public static string SCENE_START = "StartGame";
	public static string SCENE_MAIN_MENU = "MainMenu";
	public static int MAX_BOOT_FRAMES = 300;
	public static int MIN_PRESS_FRAMES = 10;		// a third of a second, as between two touches
	public static int MAX_PRESS_FRAMES = 900;
	public static string TAG_GUI_INVENTORY = "GuiInventory";
	public static string TAG_GUI_RECIPES = "GuiRecipes";
	public static string TAG_GUI_CHOOSE_LANGUAGE = "GuiChooseLanguage";
	public static string TAG_GUI_MAP = "GuiMap";
	public static string TAG_GUI_GAME_MENU = "GuiGameMenu";
	public static string TAG_GUI_OPTIONS_GAME = "GuiOptionsGame";
	public static int ACTION_WHEEL_SLOTS = 4;
	public static int LAYER_IGNORE_RAYCAST = 2;
	public static float MAP_REGION_SIZE = 20f;		// a level's map, metres square around its locations at the origin
	// a panel's list takes touches over its area, clear of the buttons in the upper left corner;
	// a second list (the backpack) lies to its right
	public static Rect LIST_AREA = new Rect(0.3f, 0.1f, 0.38f, 0.8f);
	public static Rect SECOND_LIST_AREA = new Rect(0.7f, 0.1f, 0.28f, 0.8f);

	public static GameObject objMgr;		// the manager object StartGame keeps alive
	static GuiOptionsPanel gameOptions;		// the in-game options under it

	static Transform tTemplates;			// inactive holder of the templates GUI lists copy

	//---------------------------------------------------------------------------------------------
	// frames and presses

	/// <summary>
	/// Registers the scenes, loads the first one and runs frames until the main menu is on show.
	/// </summary>
	public static void boot()
	{
		boot(SCENE_START);
	}

	/// <summary>
	/// As boot, from another scene the player was started in (a level run on its own, e.g. with
	/// a DebugGame, which goes on to StartGame).
	/// </summary>
	public static void boot(string firstScene)
	{
		// the host's asset database: the loot container, arrow and fishing pole prefabs carry their components
		Resources.PlaceholderTypes["Prefabs/LootContainer"] = typeof(LootContainer);
		Resources.PlaceholderTypes[GameModel.RESOURCE_PROJECTILE] = typeof(ItemProjectile);
		(Resources.Load("Prefabs/LootContainer") as GameObject).AddComponent<BoxCollider>();
		Resources.PlaceholderTypes[ItemDefMgr.RESOURCE_BASE_EQUIP + "FishingPole"] = typeof(ItemModelFishingPole);
		wireFishingPole(Resources.Load(ItemDefMgr.RESOURCE_BASE_EQUIP + "FishingPole") as GameObject);
		// the player models carry the portrait camera's target
		foreach (RaceInfo race in RaceInfo.getAvailablePlayerRaces()) {
			addChild((Resources.Load(GameModel.RESOURCE_BASE + race.modelName) as GameObject).transform, "CaptureCamTarget");
		}
		Resources.PlaceholderTypes["soundPools/CombatSource"] = typeof(SoundPoolCombatSource);
		Resources.PlaceholderTypes["soundPools/CombatTarget"] = typeof(SoundPoolCombatTarget);
		wireSoundPools();
		Animator.DefaultController = animatorController();

		Engine.RegisterScene(SCENE_START, buildStartGame);
		Engine.RegisterScene(SCENE_MAIN_MENU, buildMainMenu);
		Engine.RegisterScene(GameConfig.LOADER_SCENE, buildGameLoader);
		Application.LoadLevel(firstScene);
		runUntil(isMainMenuShown, MAX_BOOT_FRAMES);
	}

	/// <summary>
	/// The models' animator controller: the locomotion states are ready for an action, an action
	/// plays for a second and goes back to Idle, Dead stays.
	/// </summary>
	static RuntimeAnimatorController animatorController()
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		controller.entryState = "Idle";
		controller.defaultTag = "Action";
		controller.defaultLength = 1f;
		foreach (string state in new string[] { "Idle", "Walk", "Run", "Swim", "SwimIdle" }) {
			controller.tags[state] = "ActionReady";
			controller.lengths[state] = 0f;
		}
		controller.tags["Dead"] = "";
		controller.lengths["Dead"] = 0f;
		return controller;
	}

	/// <summary>
	/// The fishing pole's model: the rod with its line, which runs from the tip to the hook.
	/// </summary>
	static void wireFishingPole(GameObject pole)
	{
		ItemModelFishingPole model = pole.GetComponent<ItemModelFishingPole>();
		pole.AddComponent<LineRenderer>();
		model.tStringStart = addChild(pole.transform, "StringStart").transform;
		model.tStringEnd = addChild(pole.transform, "StringEnd").transform;
		model.tStringStart.localPosition = model.tStringEnd.localPosition = new Vector3(0f, 0f, 2f);
		model.prefabRipple = Resources.Load("particles/Ripple") as GameObject;
	}

	/// <summary>
	/// The combat sound pools' prefabs: their pool id and a clip of a second for each sound.
	/// </summary>
	static void wireSoundPools()
	{
		foreach (SoundPoolCombatSource.PoolId id in System.Enum.GetValues(typeof(SoundPoolCombatSource.PoolId))) {
			SoundPoolCombatSource pool = (Resources.Load(SoundPoolCombatSource.getPoolPrefabName(id)) as GameObject).GetComponent<SoundPoolCombatSource>();
			pool.poolId = id;
			wireClips(pool);
		}
		foreach (SoundPoolCombatTarget.PoolId id in System.Enum.GetValues(typeof(SoundPoolCombatTarget.PoolId))) {
			SoundPoolCombatTarget pool = (Resources.Load(SoundPoolCombatTarget.getPoolPrefabName(id)) as GameObject).GetComponent<SoundPoolCombatTarget>();
			pool.poolId = id;
			wireClips(pool);
		}
	}

	static void wireClips(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.FieldType == typeof(AudioClip[])) {
				AudioClip clip = new AudioClip();
				clip.name = c.name + "_" + f.Name;
				clip.length = 1f;
				f.SetValue(c, new AudioClip[] { clip });
			}
		}
	}

	public static void runFrames(int n)
	{
		Engine.RunFrames(n);
	}

	public static bool runUntil(System.Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) {
			Engine.RunFrame();
		}
		return done();
	}

	/// <summary>
	/// Presses the shown button whose command is given, or taps the shown entry with that label,
	/// then runs frames until the fades and scene loads it started are over and a cut scene it
	/// started is over or waits on a shown button. While the on-screen keyboard is open, the line
	/// is its text. False, running no frame, when nothing on show takes the line.
	/// </summary>
	public static bool press(string command)
	{
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.Last;
		if (keyboard != null && !keyboard.done) {
			keyboard.text = command;
			keyboard.done = true;
			Engine.RunFrames(2);
			return true;
		}
		CutScene running = CutScene.cutSceneIsRunning ? CutScene.currentCutScene : null;
		bool taken;
		// as in the player, an exception in a handler is logged and the game goes on
		try {
			taken = SimpleGUI.instance != null && (SimpleGUI.instance.pressElement(command) || touchEntry(command));
		}
		catch (System.Exception e) {
			Debug.LogException(e);
			taken = true;
		}
		if (!taken) {
			return false;
		}
		Engine.RunFrames(MIN_PRESS_FRAMES);
		System.Func<bool> done = () => isSettled() && (!CutScene.cutSceneIsRunning || CutScene.currentCutScene == running || shownCommands().Count > 0);
		runUntil(done, MAX_PRESS_FRAMES);
		// a frame more, for a scene that one moving the player into its trigger leads into
		Engine.RunFrame();
		runUntil(done, MAX_PRESS_FRAMES);
		return true;
	}

	/// <summary>
	/// No fade running and no scene loading.
	/// </summary>
	public static bool isSettled()
	{
		return Object.FindObjectOfType<iTween>() == null && Application.loadedLevelName != GameConfig.LOADER_SCENE;
	}

	public static bool isMainMenuShown()
	{
		return Application.loadedLevelName == SCENE_MAIN_MENU && isShown(MyGameMgr.TAG_GUI_MAIN_MENU);
	}

	public static bool isShown(string tag)
	{
		foreach (SimpleGUIElement elem in Object.FindObjectsOfType<SimpleGUIElement>()) {
			if (elem.isEnabled && elem.tag == tag) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The commands a press can take now: those of the shown elements (only a modal dialog's while
	/// one is up).
	/// </summary>
	public static List<string> shownCommands()
	{
		List<string> list = new List<string>();
		foreach (SimpleGUIElement elem in Object.FindObjectsOfType<SimpleGUIElement>()) {
			if (elem.isEnabled && Util.isValid(elem.elemData1) && !list.Contains(elem.elemData1) && SimpleGUI.instance.findShownElement(elem.elemData1) == elem) {
				list.Add(elem.elemData1);
			}
		}
		return list;
	}

	/// <summary>
	/// The shown entries with a label that a touch at their centre selects or presses: the entries
	/// of lists, buttons that share their command and the shown action wheel's slots. Labels of
	/// several lines are one line, the lines split by " / ".
	/// </summary>
	public static List<SimpleGUIElement> shownEntries()
	{
		List<SimpleGUIElement> list = new List<SimpleGUIElement>();
		foreach (SimpleGUIElement elem in Object.FindObjectsOfType<SimpleGUIElement>()) {
			SimpleGUIContainer container = elem.getParent() as SimpleGUIContainer;
			bool isListEntry = elem.useAutoLayout && container != null && (container.enableSelection || container.guiPoolPrefab != null);
			if (!elem.isEnabled || !elem.hasText() || !Util.isValid(elem.textLabel.text) || !(isListEntry || countShown(elem.elemData1) > 1)) {
				continue;
			}
			elem.calcScreenRect();
			SimpleGUIElement touched = SimpleGUI.instance.findTouchedElement(elem.r.getCenter());
			if (touched != null && (touched == elem || (touched == elem.getParent() && elem.useAutoLayout))) {
				list.Add(elem);
			}
		}
		// the shown action wheel's slots
		if (PlayerInterface.instance != null && PlayerInterface.instance.actionWheel.isEnabled) {
			foreach (SimpleGUIElement slot in PlayerInterface.instance.actionWheel.actionButtons) {
				slot.calcScreenRect();
				list.Add(slot);
			}
		}
		return list;
	}

	/// <summary>
	/// A tap on the shown entry with that label; false when none has it.
	/// </summary>
	public static bool touchEntry(string label)
	{
		foreach (SimpleGUIElement elem in shownEntries()) {
			if (entryLabel(elem) == label) {
				tap(elem.r.getCenter());
				return true;
			}
		}
		return false;
	}

	public static string entryLabel(SimpleGUIElement elem)
	{
		// a wheel's slot by what it holds, an empty one by its number
		int slot = PlayerInterface.instance == null ? -1 : System.Array.IndexOf(PlayerInterface.instance.actionWheel.actionButtons, elem);
		if (slot >= 0) {
			return elem.GetComponent<BtnActorAction>().command == PlayerInterface.PlayerCommand.None ? (slot + 1).ToString() : elem.elemData2;
		}
		return elem.textLabel.text.Trim().Replace("\n", " / ");
	}

	static int countShown(string command)
	{
		int n = 0;
		foreach (SimpleGUIElement elem in Object.FindObjectsOfType<SimpleGUIElement>()) {
			if (elem.isEnabled && Util.isValid(command) && elem.elemData1 == command) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// A finger's tap at a screen position: down for a frame, then up.
	/// </summary>
	public static void tap(Vector2 pos)
	{
		Touch t = new Touch();
		t.fingerId = 1;
		t.position = pos;
		t.phase = TouchPhase.Began;
		Input.SetTouches(t);
		Engine.RunFrame();
		t.phase = TouchPhase.Ended;
		t.tapCount = 1;
		Input.SetTouches(t);
		Engine.RunFrame();
		Input.SetTouches();
	}

	//---------------------------------------------------------------------------------------------
	// scenes

	public static void buildStartGame()
	{
		GameObject objCam = new GameObject("Main Camera", typeof(Camera), typeof(Animation), typeof(AudioListener));
		objCam.tag = "MainCamera";

		buildManager();

		GameObject objPlayer = new GameObject("Player");
		objPlayer.SetActive(false);
		objPlayer.tag = "Player";
		objPlayer.layer = MyGameMgr.LAYER_ACTOR;
		objPlayer.AddComponent<CharacterController>().radius = 0.3f;
		// the player's model, which creating the character changes
		add<GameActorPlayer>(objPlayer).modelId = RaceInfo.getAvailablePlayerRaces()[0].modelName;
		add<PlayerInterface>(objPlayer);
		objPlayer.SetActive(true);

		buildHud(objMgr.transform);

		GameObject objCapture = new GameObject("CaptureCam");
		objCapture.SetActive(false);
		objCapture.AddComponent<Camera>();
		objCapture.AddComponent<Light>().enabled = false;
		CaptureRenderTex capture = objCapture.AddComponent<CaptureRenderTex>();
		capture.objFrameRoot = addChild(objCapture.transform, "FrameRoot");
		capture.texCapture = new Texture2D(128, 128);
		objCapture.SetActive(true);

		new GameObject("StartGame", typeof(StartGame));

		// the level scenes, known once the definitions are loaded
		foreach (LocationDef def in LocationDefMgr.getAllLocationDefs()) {
			if (Util.isValid(def.sceneName)) {
				Engine.RegisterScene(def.sceneName, buildLevel);
			}
		}
	}

	/// <summary>
	/// The managers wake in the order added, once all are on the object.
	/// </summary>
	static void buildManager()
	{
		objMgr = new GameObject("GameMgr");
		objMgr.SetActive(false);
		addChild(objMgr.transform, "CameraGuiTexture").AddComponent<Camera>();
		tTemplates = addChild(objMgr.transform, "Templates").transform;
		tTemplates.gameObject.SetActive(false);

		add<GameDataMgr>(objMgr);
		add<FileMgr>(objMgr);
		add<CoreDataMgr>(objMgr);
		add<AudioSource>(objMgr);
		add<MusicMgr>(objMgr).clipCombatMusic = Resources.Load("audio/CombatMusic") as AudioClip;
		add<MyGameMgr>(objMgr).worldText = addChild(objMgr.transform, "WorldText").AddComponent<WorldText>();
		add<SoundPoolMgr>(objMgr);
		add<GuiFadeMgr>(objMgr);
		add<FactionMgr>(objMgr).defaultEntries = new FactionEntry[] { new FactionEntry(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.ENEMY, FactionMgr.MIN_FACTION_RATING) };
		add<WorldLightMgr>(objMgr);
		add<ObjectPoolMgr>(objMgr);
		add<ObjectPoolMgrTemp>(objMgr);
		add<LootDefMgr>(objMgr);
		add<PlayerDataMgr>(objMgr);
		add<IAPMgr>(objMgr);
		add<MaterialPoolMgr>(objMgr);
		add<SimpleGUI>(objMgr);
		objMgr.SetActive(true);
	}

	/// <summary>
	/// The panels the game reaches through their static instance, one call each.
	/// </summary>
	static void buildHud(Transform t)
	{
		addPanel<SimpleGUIContainer>(t, MyGameMgr.TAG_GUI_GAME, hud => wirePlayerControls(PlayerInterface.instance, hud.transform));
		addPanel<GamePanel>(t, MyGameMgr.TAG_GUI_GAME, p => p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleText>());
		addPanel<GameEventLog>(t, MyGameMgr.TAG_GUI_GAME, p => p.elemEvents = new SimpleGUIElement[] {
			addChild(p.transform, "Event0").AddComponent<SimpleQuad>(),
			addChild(p.transform, "Event1").AddComponent<SimpleQuad>(),
			addChild(p.transform, "Event2").AddComponent<SimpleQuad>() });
		addPanel<GuiConfirmDialog>(t, GuiConfirmDialog.TAG_GUI_CONFIRM, null);
		addPanel<InfoPanel>(t, "GuiInfo", p => p.elemBtnOK = fixedPart(addButton(p.transform, "OK", null)));
		addPanel<GuiCutSequence>(t, CutScene.TAG_GUI_CUT_SEQUENCE, p => {
			fixedPart(addButton(p.transform, "TapContinue", null));
			addButton(t, "Skip", p.gameObject).tag = CutScene.TAG_GUI_CUT_SKIP;
		});
		addPanel<GuiDialogOptionPanel>(t, MyGameMgr.TAG_GUI_DIALOG_OPTIONS, wireDialogOptions);
		add<CutSceneDialog>(addChild(t, "CutSceneDialog"));
		addPanel<GuiInventoryPlayer>(t, TAG_GUI_INVENTORY, wireInventory);
		addPanel<GuiInventoryLoot>(t, LootChest.TAG_GUI_LOOT, p => {
			p.containerBackpack = itemLists(p);
			p.btnTake = actionButton(p, "TakeItem");
			p.btnPut = actionButton(p, "PutItem");
			tagButton<BtnManageTaggedElements>(p.transform, "CloseLoot", false, MyGameMgr.TAG_GUI_GAME);
		});
		addPanel<GuiInventoryTrade>(t, MyGameMgr.TAG_GUI_TRADE, p => {
			p.containerBackpack = itemLists(p);
			p.btnBuy = actionButton(p, DialogOption.CMD_BUY);
			p.btnSell = actionButton(p, DialogOption.CMD_SELL);
			fixedPart(addButton(p.transform, DialogOption.CMD_TRADE_DONE, null));
		});
		addPanel<GuiCraftStationPanel>(t, CraftingStation.TAG_GUI_CRAFT_STATION, wireCraftStation);
		addPanel<GuiCraftRecipePanel>(t, TAG_GUI_RECIPES, wireCraftRecipes);
		addPanel<GuiInventoryTradeSpecial>(t, MyGameMgr.TAG_GUI_TRADE_SPECIAL, wireTradeSpecial);
		addPanel<GuiPanelBuyKarma>(t, "GuiBuyKarma", wireBuyKarma);
		addPanel<GuiRestPanel>(t, Bed.TAG_GUI_REST, p => wireRestPanel(p));
		addPanel<GuiReadPanel>(t, "GuiRead", p => {
			p.GetComponent<SimpleGUIContainer>().enableSelection = true;
			tagButton<BtnManageTaggedElements>(p.transform, "CloseRead", true, TAG_GUI_INVENTORY);
		});
		addPanel<GuiTrainSkillList>(t, MyGameMgr.TAG_GUI_TRAINING, p => {
			p.GetComponent<SimpleGUIContainer>().enableSelection = true;
			fixedPart(addButton(p.transform, "Train", null));
			fixedPart(addButton(p.transform, "trainDone", null));
		});
		addPanel<GuiQuestList>(t, GuiCommon.TAG_GUI_QUESTS, wireQuestList);
		addPanel<GuiTalentsPanel>(t, "GuiTalents", p => {
			p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimplePushButton>();
			tagButton<BtnManageTaggedElements>(p.transform, "CloseTalents", false, MyGameMgr.TAG_GUI_GAME);
		});
		// the talent groups, with the debug item browser's button; the browser's Take shows on a selection
		addPanel<GuiTalentGroups>(t, "GuiTalentGroups", p => {
			selectionPanel(p, "BrowseItems");
			p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleQuad>();
			p.talentsPanel = Object.FindObjectOfType<GuiTalentsPanel>();
		});
		addPanel<GuiBrowseItems>(t, "GuiBrowseItems", p => {
			selectionPanel(p);
			p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleQuad>();
			p.elemBtnTake = addButton(t, "TakeItem", p.gameObject);
			tagButton<BtnManageTaggedElements>(p.transform, "CloseBrowseItems", false, MyGameMgr.TAG_GUI_GAME);
		});
		addPanel<GuiTalentDetailsPanel>(t, "GuiTalentDetails", p => p.elemDone = fixedPart(addButton(p.transform, "Back", null)));
		addPanel<GuiStatsPanel>(t, "GuiStats", p => {
			add<TxtLevel>(addChild(p.transform, "Level").AddComponent<SimpleText>().gameObject);
			GameObject objXP = addChild(p.transform, "XP");
			fixedPart(objXP.AddComponent<SimpleQuad>());
			p.statusXP = objXP.AddComponent<StatusBarXP>();
			tagButton<BtnManageTaggedElements>(p.transform, "CloseStats", false, MyGameMgr.TAG_GUI_GAME);
		});
		addPanel<GuiIncreaseAttsPanel>(t, "GuiIncreaseAtts", wireIncreaseAtts);
		addPanel<GuiMapLocalOverlay>(t, TAG_GUI_MAP, p => {
			p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimplePushButton>();
			// the map image and the markers are quads
			p.mapElem = fixedPart(addChild(p.transform, "mapElem").AddComponent<SimpleQuad>());
			p.playerElem = fixedPart(addChild(p.transform, "playerElem").AddComponent<SimpleQuad>());
			p.questMarkerElem = fixedPart(addChild(p.transform, "questMarkerElem").AddComponent<SimpleQuad>());
			tagButton<BtnManageTaggedElements>(p.transform, "CloseMap", false, MyGameMgr.TAG_GUI_GAME);
		});
		// the minimap takes touches in its corner, upper right
		addPanel<GuiMinimap>(t, MyGameMgr.TAG_GUI_GAME, p => { p.elemData1 = "Minimap"; p.minRelX = 0.8f; p.minRelY = 0.75f; });
		// the status bars: health, mana, progress to the next level, the target's health
		addPanel<SimpleGUIContainer>(t, MyGameMgr.TAG_GUI_GAME, p => {
			addStatusBar<StatusBarHealth>(p.transform);
			addStatusBar<StatusBarMana>(p.transform);
			addStatusBar<StatusBarXP>(p.transform);
			addStatusBar<StatusBarTargetHealth>(p.transform);
		});
		// the game menu under the menu tabs, and its options page (its quality button comes with the
		// main menu, whose options register the quality)
		addPanel<SimpleGUIContainer>(t, GuiCommon.TAG_GUI_MENU_TABS, p => tagButton<BtnManageTaggedElements>(p.transform, "CloseMenu", false, MyGameMgr.TAG_GUI_GAME));
		addPanel<SimpleGUIContainer>(t, TAG_GUI_GAME_MENU, p => {
			add<BtnGameOptions>(addButton(p.transform, "GameOptions", null).gameObject);
			add<BtnReturnToMainMenu>(addButton(p.transform, "MainMenu", null).gameObject);
		});
		gameOptions = addPanel<GuiOptionsPanel>(t, TAG_GUI_OPTIONS_GAME, wireOptions);
		// the first run's language step: a button per language, its code the command
		addPanel<SimpleGUIContainer>(t, TAG_GUI_CHOOSE_LANGUAGE, p => System.Array.ForEach(LanguageMgr.Languages, lang => add<BtnLanguageChoose>(addButton(p.transform, lang, null).gameObject)));
		addPanel<GuiReticule>(t, MyGameMgr.TAG_GUI_GAME, null);
		addPanel<ItemInfoPanel>(t, "GuiItemInfo", null);
		addPanel<SwipeLook>(t, MyGameMgr.TAG_GUI_GAME, null);
		addPanel<GameOverPanel>(t, MyGameMgr.TAG_GUI_GAME_OVER, p => {
			addPanelButtons(p, "Continue");
			addPanelButtons(p, "MainMenu")[0].gameObject.AddComponent<BtnReturnToMainMenu>();
		});

		// character creation: CutSceneCustomizeCharacter shows GuiChooseRace, Next leads to class, body and name
		addPanel<PanelChooseRace>(t, "GuiChooseRace", p => selectionPanel(p, "Next", "Prev"));
		addPanel<PanelChooseClass>(t, "GuiChooseClass", p => selectionPanel(p, "Next", "Prev"));
		addPanel<PanelCustomize>(t, "GuiCustomize", wireCustomize);
		addPanel<PanelChooseName>(t, "GuiChooseName", p => {
			addPanelButtons(p, "Done", "Prev");
			p.elemEnterName = addPanelButtons(p, "EnterName")[0];
			p.elemEnterName.gameObject.AddComponent<BtnKeyboardInput>();
		});
	}

	/// <summary>
	/// The body step of character creation: the face sliders (a panel of their own, on show with
	/// it), hair, hair colour and profession, and the buttons.
	/// </summary>
	static void wireCustomize(PanelCustomize p)
	{
		addPanelButtons(p, "Next", "Prev");
		addPanelButtons(p, "Apply")[0].gameObject.AddComponent<BtnApplyCustomize>();
		addPanel<PanelCustomizeFace>(p.transform, "GuiCustomizeFace", face => {
			face.sliderBrow = addSlider<BtnMeshModSlider>(face.transform, "Brow");
			face.sliderNose = addSlider<BtnMeshModSlider>(face.transform, "Nose");
			face.sliderMouth = addSlider<BtnMeshModSlider>(face.transform, "Mouth");
			face.sliderJawWidth = addSlider<BtnMeshModSlider>(face.transform, "JawWidth");
			face.sliderJawLength = addSlider<BtnMeshModSlider>(face.transform, "JawLength");
		});
		addPanelButtons(p, "HairNext")[0].gameObject.AddComponent<CycleCustomizationPrefab>().allowEmptyOption = true;
		BtnPrefabColor hairColor = addSlider<BtnPrefabColor>(p.transform, "HairColor");
		hairColor.prefabIndices = new int[] { 0 };
		hairColor.colorOptions = new Color[] { Color.black, new Color(0.45f, 0.3f, 0.15f), new Color(0.9f, 0.8f, 0.5f) };

		CycleProfession next = addPanelButtons(p, "ProfessionNext")[0].gameObject.AddComponent<CycleProfession>();
		addFieldElements(next, p.transform);
		CycleProfession prev = addPanelButtons(p, "ProfessionPrev")[0].gameObject.AddComponent<CycleProfession>();
		prev.cycleForward = false;
		prev.textId = next.textId;
		prev.textDesc = next.textDesc;
		addPanelButtons(p, "ApplyProfession")[0].gameObject.AddComponent<BtnApplyProfession>();
	}

	/// <summary>
	/// The player's controls on the game HUD. The action wheel, the climb icon, the breath bar and
	/// the move highlight are made of several parts; the rest are single elements.
	/// </summary>
	static void wirePlayerControls(PlayerInterface pi, Transform t)
	{
		// the wheel lies above its slots, so a touch on a slot goes to the wheel first
		ActionWheel wheel = fixedPart(addChild(t, "ActionWheel").AddComponent<ActionWheel>());
		wheel.guiLayer = 1;
		wheel.actionButtons = new SimpleGUIElement[ACTION_WHEEL_SLOTS];
		for (int i = 0; i < wheel.actionButtons.Length; i++) {
			wheel.actionButtons[i] = fixedPart(addChild(wheel.transform, "Action" + i).AddComponent<SimpleButton>());
			wheel.actionButtons[i].relPos = new Vector2(0.35f + 0.1f * i, 0.8f);
			wheel.actionButtons[i].gameObject.AddComponent<BtnActorAction>();
		}
		wheel.elemHilight = addChild(wheel.transform, "Hilight").AddComponent<SimpleQuad>();
		wheel.elemInfo = addChild(wheel.transform, "Info").AddComponent<SimpleQuad>();
		pi.actionWheel = wheel;

		pi.climbIcon = addChild(t, "ClimbIcon").AddComponent<WorldIcon>();
		pi.climbIcon.objIcon = addChild(pi.climbIcon.transform, "Icon");
		pi.climbIcon.objIcon.AddComponent<MeshRenderer>();
		pi.climbIcon.txtMesh = addChild(pi.climbIcon.transform, "Text").AddComponent<TextMesh>();
		pi.climbIcon.txtMeshShadow = addChild(pi.climbIcon.transform, "TextShadow").AddComponent<TextMesh>();

		GameObject objBreath = addChild(t, "BreathStatus");
		fixedPart(objBreath.AddComponent<SimpleQuad>());
		pi.breathStatus = objBreath.AddComponent<StatusBarBreath>();

		pi.tMoveHilight = addChild(t, "MoveHilight").transform;
		pi.tMoveHilight.gameObject.AddComponent<MeshRenderer>();

		// the stick floats: it centres itself where the thumb lands
		pi.stick = fixedPart(addChild(t, "Stick").AddComponent<VirtualStick>());
		pi.stick.anchorPoint = SimpleGUIElement.AnchorPoint.CENTER;
		pi.actionBtn = actorButton(t, "Attack", PlayerInterface.PlayerCommand.Attack);
		pi.btnDodge = addButton(t, "Dodge", null);
		pi.btnDodge.gameObject.AddComponent<BtnActorDodge>();
		pi.btnInventory = tagButton<BtnShowInventory>(t, "Inventory", true, TAG_GUI_INVENTORY).GetComponent<SimpleButton>();
		tagButton<BtnManageTaggedElements>(t, "Quests", true, GuiCommon.TAG_GUI_QUESTS, GuiCommon.TAG_GUI_QUEST_STEPS);
		tagButton<BtnManageTaggedElements>(t, "Recipes", true, TAG_GUI_RECIPES);
		add<BtnStats>(addButton(t, "Stats", null).gameObject);
		add<BtnManageTalents>(addButton(t, "Talents", null).gameObject);
		add<BtnShowActionWheel>(addButton(t, "ActionWheel", null).gameObject);
		add<BtnToggleCamera>(addButton(t, "ToggleCamera", null).gameObject);
		add<BtnSetCameraMode>(addButton(t, "CameraOverview", null).gameObject).camMode = CameraMgr.Mode.Overview;
		add<BtnSetCameraMode>(addButton(t, "CameraThird", null).gameObject).camMode = CameraMgr.Mode.Third;
		tagButton<BtnShowWorldMap>(t, "Map", true, TAG_GUI_MAP);
		tagButton<BtnManageTaggedElements>(t, "Menu", true, GuiCommon.TAG_GUI_MENU_TABS, TAG_GUI_GAME_MENU);
		// the karma shop's button also shows the shop's two backgrounds
		BtnIapShop iap = add<BtnIapShop>(addButton(t, "IapShop", null).gameObject);
		addFieldElements(iap, t.parent);
		iap.elemBackground.startHidden = iap.elemBackground2.startHidden = true;
		addFieldElements(pi, t);
	}

	/// <summary>
	/// The player's inventory: the item list, a filter button per item category (and All), one
	/// per equip slot, the selected item's Link and Read, and Close.
	/// </summary>
	static void wireInventory(GuiInventoryPlayer inv)
	{
		inv.GetComponent<SimpleGUIContainer>().enableSelection = true;
		inv.texCheckmark = Resources.Load("icons/iconCheckmark") as Texture;
		inv.texUnchecked = Resources.Load("icons/iconUnchecked") as Texture;
		inv.filterContainer = fixedPart(addChild(inv.transform, "Filters").AddComponent<SimpleGUIContainer>());
		addButton(inv.filterContainer.transform, "FilterAll", null).elemInt = -1;
		foreach (ItemDef.ItemCategory cat in System.Enum.GetValues(typeof(ItemDef.ItemCategory))) {
			addButton(inv.filterContainer.transform, "Filter" + cat, null).elemInt = (int)cat;
		}
		foreach (SimplePushButton btn in inv.filterContainer.GetComponentsInChildren<SimplePushButton>(true)) {
			btn.gameObject.AddComponent<BtnInventoryFilter>();
		}
		for (Inventory.EquipSlot slot = Inventory.EquipSlot.HEAD; slot <= Inventory.EquipSlot.AMMO; slot++) {
			BtnSlotFilter filter = fixedPart(addButton(inv.transform, "Slot" + slot, null)).gameObject.AddComponent<BtnSlotFilter>();
			filter.slot = slot;
			filter.guiInventoryToFilter = inv;
		}
		inv.btnLink = actionButton(inv, "Link");
		inv.btnRead = actionButton(inv, "Read");
		tagButton<BtnManageTaggedElements>(inv.transform, "CloseInventory", false, MyGameMgr.TAG_GUI_GAME);
	}

	/// <summary>
	/// A station's recipe list, selected by a press, its Craft button, the selected recipe's
	/// ingredients and Close.
	/// </summary>
	static void wireCraftStation(GuiCraftStationPanel p)
	{
		p.GetComponent<SimpleGUIContainer>().enableSelection = true;
		p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleQuad>();
		p.btnCraft = fixedPart(addButton(p.transform, "Craft", null));
		p.containerRequirements = craftRequirements(p, true);
		tagButton<BtnManageTaggedElements>(p.transform, "CloseCraft", false, MyGameMgr.TAG_GUI_GAME);
	}

	/// <summary>
	/// The recipe browser: the known recipes, a filter button per crafting skill (the skill's
	/// name), the selected recipe's ingredients and Close.
	/// </summary>
	static void wireCraftRecipes(GuiCraftRecipePanel p)
	{
		p.GetComponent<SimpleGUIContainer>().enableSelection = true;
		p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleQuad>();
		p.filterContainer = fixedPart(addChild(p.transform, "Filters").AddComponent<SimpleGUIContainer>());
		foreach (Attribute.AttributeId attId in new Attribute.AttributeId[] { Attribute.AttributeId.ALCHEMY, Attribute.AttributeId.COOKING, Attribute.AttributeId.SMITHING, Attribute.AttributeId.TAILORING }) {
			add<BtnCraftingFilter>(addButton(p.filterContainer.transform, attId.ToString(), null).gameObject).guiToFilter = p;
		}
		p.containerRequirements = craftRequirements(p, false);
		tagButton<BtnManageTaggedElements>(p.transform, "CloseRecipes", false, MyGameMgr.TAG_GUI_GAME);
	}

	/// <summary>
	/// The selected recipe's ingredients, its skill and a line on where it is crafted.
	/// </summary>
	static SimpleGUIContainer craftRequirements(Component panel, bool isCraftingStationGui)
	{
		return fixedPart(addPanel<GuiCraftReqPanel>(panel.transform, MyGameMgr.TAG_GUI_UNTAGGED, r => {
			r.isCraftingStationGui = isCraftingStationGui;
			r.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleQuad>();
		}).GetComponent<SimpleGUIContainer>());
	}

	/// <summary>
	/// The karma shop: its stock, selected by a press, the purchase button it moves into its
	/// action container, Get Karma and the karma count.
	/// </summary>
	static void wireTradeSpecial(GuiInventoryTradeSpecial p)
	{
		p.GetComponent<SimpleGUIContainer>().enableSelection = true;
		p.shopInventory = new Inventory();
		p.btnAction = actionButton(p, "PurchaseItem");
		p.btnGetKarma = fixedPart(addButton(p.transform, "GetKarma", null));
		tagButton<BtnManageTaggedElements>(p.transform, "CloseShop", false, MyGameMgr.TAG_GUI_GAME);
	}

	/// <summary>
	/// A buy button per product of IAPMgr (its index in elemInt), labelled with its karma, in the
	/// list area; the karma count and Back.
	/// </summary>
	static void wireBuyKarma(GuiPanelBuyKarma p)
	{
		place(p.GetComponent<SimpleGUIContainer>(), LIST_AREA);
		for (int i = 0; i < IAPMgr.instance.productIds.Length; i++) {
			SimplePushButton btn = addButton(p.transform, "BuyKarma", null);
			btn.elemInt = i;
			btn.elemFloat = IAPMgr.instance.productKarma[i];
			btn.setLabelText(IAPMgr.instance.productKarma[i] + " Karma");
		}
		tagButton<BtnManageTaggedElements>(p.transform, "BackToShop", false, MyGameMgr.TAG_GUI_TRADE_SPECIAL);
	}

	/// <summary>
	/// A row per attribute the player raises, selected by a press, and the increase button.
	/// </summary>
	static void wireIncreaseAtts(GuiIncreaseAttsPanel p)
	{
		p.GetComponent<SimpleGUIContainer>().enableSelection = true;
		p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimpleQuad>();
		p.atts = new Attribute.AttributeId[] { Attribute.AttributeId.STRENGTH, Attribute.AttributeId.AGILITY, Attribute.AttributeId.ENDURANCE, Attribute.AttributeId.INTELLECT, Attribute.AttributeId.SPIRIT };
		p.elemBtnIncrease = fixedPart(addButton(p.transform, "IncreaseAtt", null));
	}

	/// <summary>
	/// The dialog's options: a pooled button per option that hands its option to the panel, in the
	/// list area; Bye, Trade and Train beside the panel, shown by their tag, their presses going to
	/// the panel.
	/// </summary>
	static void wireDialogOptions(GuiDialogOptionPanel p)
	{
		place(p.GetComponent<SimpleGUIContainer>(), LIST_AREA);
		p.GetComponent<SimpleGUIContainer>().guiPoolPrefab = template<SimplePushButton>();
		p.GetComponent<SimpleGUIContainer>().guiPoolPrefab.AddComponent<GuiDialogOptionButton>();
		p.elemBye = addButton(p.transform.parent, "Bye", p.gameObject);
		p.elemTrade = addButton(p.transform.parent, "Trade", p.gameObject);
		addButton(p.transform.parent, "Train", p.gameObject).tag = MyGameMgr.TAG_GUI_DIALOG_OPTIONS;
	}

	/// <summary>
	/// The quest list, the selected quest's steps in their own panel, Track, Abandon (which shows
	/// its confirm button) and Close.
	/// </summary>
	static void wireQuestList(GuiQuestList p)
	{
		p.GetComponent<SimpleGUIContainer>().enableSelection = true;
		addPanel<SimpleGUIContainer>(p.transform.parent, GuiCommon.TAG_GUI_QUEST_STEPS, steps => p.txtQuestSteps = fixedPart(addChild(steps.transform, "QuestSteps").AddComponent<SimpleText>()));
		fixedPart(addButton(p.transform, "TrackQuest", null));
		SimplePushButton btnConfirm = addButton(p.transform.parent, "AbandonQuestConfirm", p.gameObject);
		add<BtnManageElements>(fixedPart(addButton(p.transform, "AbandonQuest", null)).gameObject).elementsToShow = new SimpleGUIElement[] { btnConfirm };
		tagButton<BtnManageTaggedElements>(p.transform, "CloseQuests", false, MyGameMgr.TAG_GUI_GAME);
	}

	/// <summary>
	/// An item panel selects in its own list and in the backpack list it gets.
	/// </summary>
	static SimpleGUIContainer itemLists(Component panel)
	{
		panel.GetComponent<SimpleGUIContainer>().enableSelection = true;
		SimpleGUIContainer backpack = fixedPart(addChild(panel.transform, "Backpack").AddComponent<SimpleGUIContainer>());
		backpack.enableSelection = true;
		place(backpack, SECOND_LIST_AREA);
		return backpack;
	}

	static void place(SimpleGUIContainer list, Rect area)
	{
		list.relPos = area.position;
		list.relSize = area.size;
	}

	/// <summary>
	/// An action button of an item panel: outside the panel and hidden until the panel moves it
	/// into its action container for the selected item.
	/// </summary>
	static SimplePushButton actionButton(Component panel, string command)
	{
		return addButton(panel.transform.parent, command, panel.gameObject);
	}

	/// <summary>
	/// A button that shows only the elements with the tags, pausing the game or ending the pause.
	/// </summary>
	static T tagButton<T>(Transform parent, string command, bool pause, params string[] tags) where T : BtnManageTaggedElements
	{
		T btn = add<T>(fixedPart(addButton(parent, command, null)).gameObject);
		btn.tagsToShow = tags;
		btn.setPauseState = true;
		btn.pauseState = pause;
		return btn;
	}

	/// <summary>
	/// The rest panel: the hours slider with its text, OK and Cancel.
	/// </summary>
	static void wireRestPanel(GuiRestPanel p)
	{
		SimpleSlider slider = addChild(p.transform, "HourSlider").AddComponent<SimpleSlider>();
		slider.elemData1 = "Hours";
		p.sliderHour = slider.gameObject.AddComponent<BtnHourSlider>();
		addFieldElements(p.sliderHour, slider.transform);
		addButton(p.transform, "OK", null);
		addButton(p.transform, "Cancel", null);
	}

	public static void buildMainMenu()
	{
		new GameObject("PlayerPosition");
		new GameObject("MainMenuInit", typeof(MainMenuInit));

		Transform t = new GameObject("GuiMainMenu").transform;
		addPanel<MainMenuPanel>(t, MyGameMgr.TAG_GUI_MAIN_MENU, menu => {
			menu.GetComponent<SimpleGUIContainer>().startHidden = false;
			addButton(menu.transform, "New", null);
			addButton(menu.transform, "Continue", null);
			menu.btnLoadGame = addButton(menu.transform, "Load", null);
			addButton(menu.transform, "Options", null);
			addButton(menu.transform, "Quit", null);
			addButton(menu.transform, "Quickstart", null);		// a new game with the debug tools

			menu.containerLoadGameDetails = addPanel<GuiGameList>(t, "GuiLoadGame", list => {
				list.GetComponent<SimpleGUIContainer>().enableSelection = true;
				// the list shows and hides its buttons itself
				list.elemLoadButton = addButton(t, "SelectGame", menu.gameObject);
				list.elemDeleteButton = addButton(t, "DeleteGame", list.gameObject);
				list.elemUploadButton = addButton(t, "UploadGame", list.gameObject);
				list.elemDownloadButton = addButton(t, "DownloadGame", list.gameObject);
				addButton(t, "Cancel", menu.gameObject).tag = "GuiLoadGame";
				// the preview loads into the texture its material has
				list.quadScreenshot = fixedPart(addChild(list.transform, "Screenshot").AddComponent<SimpleQuad>());
				list.quadScreenshot.mat = new Material();
				list.quadScreenshot.mat.mainTexture = new Texture2D(2, 2);
			}).GetComponent<SimpleGUIContainer>();

			addPanel<OptionsPanel>(t, "GuiOptionsMainMenu", options => {
				addButton(options.transform, "NextQuality", null);
				addButton(options.transform, "Cancel", menu.gameObject);
				wireOptions(options);
			});
		});

		// the in-game options' quality button, on the first main menu, once its option is registered
		if (gameOptions.GetComponentInChildren<BtnGameOption>() == null) {
			BtnGameOption quality = fixedPart(addChild(gameOptions.transform, "BtnQuality").AddComponent<BtnGameOption>());
			quality.elemData1 = "Quality";
			quality.gameVarKey = MyGameMgr.OPTION_GRAPHICS_QUALITY;
			gameOptions.GetComponent<SimpleGUIContainer>().addChildElement(quality);
		}
	}

	/// <summary>
	/// The options: music volume and look sensitivity sliders, the toggles (their handlers on
	/// them), Apply; the panel applies the options as it hides.
	/// </summary>
	static void wireOptions(Component p)
	{
		if (p.GetComponent<GuiOptionsPanel>() == null) {
			add<GuiOptionsPanel>(p.gameObject);
		}
		addSlider<BtnVolumeSlider>(p.transform, "Volume");
		addSlider<BtnSensitivitySlider>(p.transform, "Sensitivity");
		add<BtnInvertYToggle>(addButton(p.transform, "InvertY", null).gameObject);
		add<BtnVirtualButtonsToggle>(addButton(p.transform, "VirtualButtons", null).gameObject);
		add<BtnActionStyleToggle>(addButton(p.transform, "ActionStyle", null).gameObject);
		add<BtnLanguageToggle>(addButton(p.transform, "Language", null).gameObject);
		add<BtnApplyOptions>(addButton(p.transform, "ApplyOptions", null).gameObject);
	}

	public static void buildGameLoader()
	{
		new GameObject("GameLoader", typeof(GameLoader));
	}

	/// <summary>
	/// A level scene is the engine's; here it holds only the objects its locations place the
	/// player at, and the map region over them, of their group.
	/// </summary>
	public static void buildLevel()
	{
		string groupId = null;
		foreach (LocationDef def in LocationDefMgr.getAllLocationDefs()) {
			if (def.sceneName == Application.loadedLevelName && Util.isValid(def.targetObjectName) && GameObject.Find(def.targetObjectName) == null) {
				new GameObject(def.targetObjectName);
				groupId = def.groupId;
			}
		}
		if (groupId != null) {
			GameObject objRegion = triggerBox("MapRegion", Vector3.zero);
			objRegion.transform.localScale = new Vector3(MAP_REGION_SIZE, 10f, MAP_REGION_SIZE);
			objRegion.AddComponent<MapLocalRegion>().groupId = groupId;
		}
		LocationDef newGame = LocationDefMgr.getLocationDef(GameConfig.NEW_GAME_LOCATION);
		if (newGame.sceneName == Application.loadedLevelName) {
			buildCharacterCreation(GameObject.Find(newGame.targetObjectName).transform.position);
		}
	}

	/// <summary>
	/// The new game's level: the house start where the player arrives (the starting items, then a
	/// step into creation), the views character creation looks up, its scene, and after it the
	/// portrait, health and energy in full and the step back, which wait there for its end.
	/// </summary>
	static void buildCharacterCreation(Vector3 pos)
	{
		Vector3 creationPos = pos + new Vector3(10f, 0f, 0f);
		CutSceneSimple houseStart = add<CutSceneSimple>(triggerBox("CutSceneHouseStart", pos));
		houseStart.cutSceneID = "HouseStart";
		// a moment, for the loaded game's state to be restored first
		add<EventDelay>(addChild(houseStart.transform, "Event00")).duration = 0.1f;
		add<EventCreateByName>(addChild(houseStart.transform, "Event01")).evtTypeName = "EvtHouseStart";
		EventSetActorPositionAndFacing step = add<EventSetActorPositionAndFacing>(addChild(houseStart.transform, "Event02"));
		step.actorObjName = null;
		step.tPos = new GameObject("CharacterCreation").transform;
		step.tPos.position = creationPos;

		new GameObject("CustomizeFace");
		new GameObject("ViewCreateCharacter3");
		addChild(new GameObject("ViewCreateCharacter4").transform, "FaceLight").AddComponent<Light>().enabled = false;
		add<CutSceneCustomizeCharacter>(triggerBox("CutSceneCustomizeCharacter", creationPos)).cutSceneID = "CustomizeCharacter";

		CutSceneSimpleContinuous created = add<CutSceneSimpleContinuous>(triggerBox("CutSceneCharacterCreated", creationPos));
		created.cutSceneID = "CharacterCreated";
		created.startCondDef = new ConditionDef[] { new ConditionDef(ConditionDef.ConditionType.FLAG, "CutScene_CustomizeCharacter", null, 0) };
		add<EventCreateByName>(addChild(created.transform, "Event00")).evtTypeName = "EvtCapturePortrait";
		EventSetActorHealthAndEnergy rested = add<EventSetActorHealthAndEnergy>(addChild(created.transform, "Event01"));
		rested.nameIsTag = true;
		rested.setHealth = rested.setEnergy = true;
		rested.percentHealth = rested.percentEnergy = 100f;
		EventSetActorPositionAndFacing back = add<EventSetActorPositionAndFacing>(addChild(created.transform, "Event02"));
		back.actorObjName = null;
		back.tPos = GameObject.Find(LocationDefMgr.getLocationDef(GameConfig.NEW_GAME_LOCATION).targetObjectName).transform;
	}

	/// <summary>
	/// A level object with a trigger box around pos, 4 m across, on the layer rays pass through.
	/// </summary>
	public static GameObject triggerBox(string name, Vector3 pos)
	{
		GameObject obj = new GameObject(name);
		obj.layer = LAYER_IGNORE_RAYCAST;
		obj.transform.position = pos;
		obj.transform.localScale = new Vector3(4f, 4f, 4f);
		obj.AddComponent<BoxCollider>().isTrigger = true;
		return obj;
	}

	//---------------------------------------------------------------------------------------------
	// building blocks

	/// <summary>
	/// A panel as a scene holds it: an object with the GUI tag and the panel's component (on a
	/// container, unless the panel is an element itself), started hidden. wire sets what the
	/// inspector would; each element field still empty then gets a child element of its type. The
	/// panel wakes once wired.
	/// </summary>
	public static T addPanel<T>(Transform parent, string tag, System.Action<T> wire) where T : Component
	{
		GameObject obj = new GameObject(typeof(T).Name);
		obj.SetActive(false);
		obj.transform.parent = parent;
		obj.tag = tag;
		if (!typeof(SimpleGUIElement).IsAssignableFrom(typeof(T))) {
			obj.AddComponent<SimpleGUIContainer>();
		}
		T panel = add<T>(obj);
		obj.GetComponent<SimpleGUIElement>().startHidden = true;
		if (wire != null) {
			wire(panel);
		}
		SimpleGUIContainer container = obj.GetComponent<SimpleGUIContainer>();
		if (container != null && container.enableSelection && container.relSize == Vector2.zero) {
			place(container, LIST_AREA);
		}
		addFieldElements(panel, obj.transform);
		obj.SetActive(true);
		return panel;
	}

	/// <summary>
	/// Each inspector field still empty that holds a part of the GUI gets a child of parent with a
	/// component of its type: elements, icons, bars, transforms. Effects stay empty, as do game
	/// objects that take part in the game (GameBehaviours) and an element's own label and parts.
	/// </summary>
	public static void addFieldElements(Component panel, Transform parent)
	{
		foreach (FieldInfo f in panel.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			System.Type type = f.FieldType;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(GUIEffect).IsAssignableFrom(type) || typeof(GameBehaviour).IsAssignableFrom(type)
				|| f.DeclaringType.IsAssignableFrom(typeof(SimpleGUIContainer)) || (Object)f.GetValue(panel) != null) {
				continue;
			}
			GameObject obj = addChild(parent, f.Name);
			// a status bar draws on the quad of its own object
			if (typeof(StatusBar).IsAssignableFrom(type)) {
				fixedPart(obj.AddComponent<SimpleQuad>());
			}
			Component c = (type == typeof(Transform)) ? obj.transform : obj.AddComponent(type);
			if (c is SimpleGUIElement) {
				fixedPart((SimpleGUIElement)c);
			}
			f.SetValue(panel, c);
		}
	}

	/// <summary>
	/// A component as a scene gives it: its inspector arrays and lists are empty, not null, and its
	/// serializable settings objects (the game's own) exist. The object is still inactive, so this
	/// comes before its Awake.
	/// </summary>
	public static T add<T>(GameObject obj) where T : Component
	{
		T c = obj.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(c) != null) {
				continue;
			}
			if (f.FieldType.IsArray) {
				f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) {
				f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
			}
			else if (f.FieldType.Assembly == typeof(GameActor).Assembly && f.FieldType.IsClass && f.FieldType.IsSerializable && f.FieldType.GetConstructor(System.Type.EmptyTypes) != null) {
				f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
			}
		}
		return c;
	}

	public static GameObject addChild(Transform parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		return obj;
	}

	/// <summary>
	/// A button whose press sends its command to the handlers on objHandler, or without one to
	/// the nearest above. Outside a container it starts hidden.
	/// </summary>
	public static SimplePushButton addButton(Transform parent, string command, GameObject objHandler)
	{
		SimplePushButton btn = addChild(parent, "Btn" + command).AddComponent<SimplePushButton>();
		btn.elemData1 = command;
		btn.objHandler = objHandler;
		btn.startHidden = true;
		return btn;
	}

	/// <summary>
	/// A HUD button that sends a player command (BtnActorAction), e.g. the attack button.
	/// </summary>
	public static SimplePushButton actorButton(Transform parent, string command, PlayerInterface.PlayerCommand playerCommand)
	{
		SimplePushButton btn = addButton(parent, command, null);
		btn.gameObject.AddComponent<BtnActorAction>().command = playerCommand;
		return btn;
	}

	/// <summary>
	/// An NPC as a level scene holds it, named after its NpcDef: its capsule, actor, movement
	/// controller and the state manager of its kind of AI (T), woken in that order.
	/// </summary>
	public static GameActorNpc addNpc<T>(string npcId, Vector3 pos) where T : ActorStateMgr
	{
		GameObject obj = new GameObject(npcId);
		obj.SetActive(false);
		obj.transform.position = pos;
		obj.AddComponent<CharacterController>().radius = 0.3f;
		GameActorNpc npc = add<GameActorNpc>(obj);
		add<ActorControllerDefault>(obj);
		add<T>(obj);
		obj.SetActive(true);
		return npc;
	}

	/// <summary>
	/// Buttons inside a panel, outside its list's layout; their presses go to the panel's handler
	/// unless a handler is added on the button.
	/// </summary>
	public static SimplePushButton[] addPanelButtons(Component panel, params string[] commands)
	{
		SimplePushButton[] buttons = new SimplePushButton[commands.Length];
		for (int i = 0; i < commands.Length; i++) {
			buttons[i] = fixedPart(addButton(panel.transform, commands[i], null));
		}
		return buttons;
	}

	/// <summary>
	/// A panel listing entries to pick from (pooled quads whose command is the entry's id), with
	/// its buttons.
	/// </summary>
	public static void selectionPanel(Component panel, params string[] commands)
	{
		panel.GetComponent<SimpleGUIContainer>().enableSelection = true;
		addPanelButtons(panel, commands);
	}

	/// <summary>
	/// A slider in a panel, starting in the middle, whose value goes to the handler T on it.
	/// </summary>
	public static T addSlider<T>(Transform parent, string command) where T : SimpleEventHandler
	{
		// each below the panel's sliders before it
		int n = parent.GetComponentsInChildren<SimpleSlider>(true).Length;
		SimpleSlider slider = fixedPart(addChild(parent, "Slider" + command).AddComponent<SimpleSlider>());
		slider.relPos = new Vector2(0.5f, 0.2f + 0.1f * n);
		slider.elemData1 = command;
		slider.elemFloat = 0.5f;
		return slider.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// A status bar: the quad it scales, filled from the left.
	/// </summary>
	public static T addStatusBar<T>(Transform parent) where T : StatusBar
	{
		GameObject obj = addChild(parent, typeof(T).Name);
		fixedPart(obj.AddComponent<SimpleQuad>());
		T bar = obj.AddComponent<T>();
		bar.isLeftToRight = true;
		return bar;
	}

	// a part of a panel that keeps its own place in a container's layout
	static T fixedPart<T>(T elem) where T : SimpleGUIElement
	{
		elem.useAutoLayout = false;
		return elem;
	}

	/// <summary>
	/// An inactive template for a container's pooled children.
	/// </summary>
	public static GameObject template<T>() where T : Component
	{
		GameObject obj = addChild(tTemplates, typeof(T).Name);
		obj.AddComponent<T>();
		return obj;
	}
}
