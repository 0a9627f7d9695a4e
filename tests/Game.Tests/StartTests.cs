using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J1 J2 J4 J5 Boot, new game, continue, save: the start boots to the main menu; New writes the
// autosave and plays the new game's scene; Continue loads the latest save, or without one starts a
// new game; a save made in play is listed by Load and loads from there.
public class StartTests
{
	class Probe : GameBehaviour
	{
		public int updates;

		void Awake()
		{
			GameMgr.registerGameBehaviour(this);
		}

		public override void onUpdate()
		{
			updates++;
		}
	}

	static string dataPath;

	static void boot(bool fresh)
	{
		dataPath = Play.boot(fresh ? null : dataPath);
	}

	static void assertPlaying()
	{
		Assert.Equal("PlayerHouse", Application.loadedLevelName);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		Scenes.runFrames(3);
		Assert.True(probe.updates > 0);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void bootShowsTheMainMenuWithoutLoadWhenThereAreNoSaves()
	{
		boot(true);

		Assert.True(Scenes.isMainMenuShown());
		Assert.Equal(MyGameMgr.GlobalState.MAIN_MENU, MyGameMgr.globalState);
		Assert.Contains("New", Scenes.shownCommands());
		Assert.Contains("Continue", Scenes.shownCommands());
		Assert.DoesNotContain("Load", Scenes.shownCommands());
		Assert.NotNull(ItemDefMgr.getItemDef("Bread"));
		Assert.NotNull(CoreDataMgr.dataMgr);
		Assert.Equal(0, Engine.ErrorCount);

		Assert.True(Scenes.press("Options"));
		Assert.Contains("NextQuality", Scenes.shownCommands());
		Assert.Contains("Cancel", Scenes.shownCommands());
		Assert.True(Scenes.press("Cancel"));
		Assert.True(Scenes.isMainMenuShown());
		Assert.False(Scenes.press("Load"));

		// a menu's new button shows the text it is made with
		SimpleMenu menu = new GameObject("Menu").AddComponent<SimpleMenu>();
		menu.defaultButtonPrefab = new GameObject("Button");
		Assert.Equal("Play", menu.createButton("Play").getTextElement().text);
	}

	[Fact]
	public void newGameWritesTheAutosaveAndPlaysTheStartScene()
	{
		boot(true);
		Assert.True(Scenes.press("New"));

		Assert.True(File.Exists(Path.Combine(dataPath, "autosave.sav")));
		Assert.Contains("Day 1, 08:00", GameState.loadGameDesc(FileMgr.instance.getReadStreamLocal("autosave.sav")));
		Play.createCharacter();
		assertPlaying();

		// With a save on disk New asks first; the confirm starts the game over.
		boot(false);
		Assert.True(Scenes.press("New"));
		Assert.Equal(new List<string> { "ConfirmNew", "CancelNew" }, Scenes.shownCommands());
		Assert.True(Scenes.press("ConfirmNew"));
		Play.createCharacter();
		assertPlaying();
	}

	[Fact]
	public void continueLoadsTheLatestSave()
	{
		// with no save Continue starts a new game as New does
		boot(true);
		Assert.True(Scenes.press("Continue"));
		Assert.True(File.Exists(Path.Combine(dataPath, "autosave.sav")));
		Play.createCharacter();
		assertPlaying();

		PlayerDataMgr.instance.mainActor.transform.position = new Vector3(5f, 0f, 7f);
		MyGameMgr.gameTick = 3000;
		GameState.saveGame(FileMgr.instance.getAutoSaveFilename());

		MyGameMgr.gameTick = 0;
		boot(false);
		Assert.True(Scenes.press("Continue"));

		assertPlaying();
		Assert.InRange(MyGameMgr.gameTick, 3000, 3010);
		Vector3 pos = PlayerDataMgr.instance.mainActor.transform.position;
		Assert.Equal(5f, pos.x, 2);
		Assert.Equal(7f, pos.z, 2);
	}

	[Fact]
	public void saveMadeInPlayIsListedByLoadAndLoadsFromThere()
	{
		boot(true);
		Scenes.press("New");
		Play.createCharacter();
		MyGameMgr.getInstance().wait(26);
		Scenes.runFrames(100);

		// entering a cut scene's trigger in play saves the game first
		GameObject objCut = new GameObject("CutSceneSave");
		objCut.SetActive(false);
		objCut.AddComponent<BoxCollider>().isTrigger = true;
		Scenes.add<CutSceneSimple>(objCut).cutSceneID = "Save";
		Scenes.add<EventDelay>(Scenes.addChild(objCut.transform, "Event00")).duration = 0.5f;
		objCut.SetActive(true);
		Scenes.runFrames(30);
		// and a later save in a slot of its own
		MyGameMgr.getInstance().wait(2);
		GameState.saveGame(FileMgr.instance.getNewSaveFilename());

		// the list's entries are laid out where a touch selects them: the autosave's, then SelectGame
		boot(false);
		Assert.True(Scenes.press("Load"));
		Assert.True(Scenes.isShown("GuiLoadGame"));
		List<string> labels = Scenes.shownEntries().ConvertAll(Scenes.entryLabel);
		Assert.Equal(2, labels.Count);
		Assert.StartsWith("Player / Day 2, 12:", labels[0]);
		Assert.StartsWith("Player / Day 2, 10:", labels[1]);
		Assert.EndsWith("(Auto Save)", labels[1]);
		Assert.True(Scenes.press(labels[1]));
		Assert.True(Scenes.press("SelectGame"));
		assertPlaying();
		Assert.InRange(MyGameMgr.gameTick, MyGameMgr.TICKS_PER_DAY + 600, MyGameMgr.TICKS_PER_DAY + 620);
	}
}
