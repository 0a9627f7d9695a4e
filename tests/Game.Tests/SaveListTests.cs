using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J6 Delete a save: the load list describes each save; DeleteGame, once confirmed, deletes the
// selected file and the list no longer shows it.
public class SaveListTests
{
	// the labels of the saves a touch selects
	static List<string> entries()
	{
		return Scenes.shownEntries().ConvertAll(Scenes.entryLabel);
	}

	[Fact]
	public void deleteConfirmedRemovesTheSelectedSave()
	{
		string dataPath = Play.boot();
		Scenes.press("New");
		Play.createCharacter();
		// the autosave a minute older than the save made next
		File.SetLastWriteTime(Path.Combine(dataPath, FileMgr.instance.getAutoSaveFilename()), System.DateTime.Now.AddMinutes(-1));
		PlayerDataMgr.instance.mainActor.name = "Ilsa";
		PlayerDataMgr.instance.mainActor.level = 4;
		MyGameMgr.gameTick = MyGameMgr.TICKS_PER_DAY + 600;
		string filename = FileMgr.instance.getNewSaveFilename();
		GameState.saveGame(filename);

		Play.boot(dataPath);
		Assert.True(Scenes.press("Load"));
		List<string> saves = entries();
		Assert.Equal(2, saves.Count);
		Assert.Equal("Ilsa / Day 2, 10:00", saves[0]);
		Assert.EndsWith("  (Auto Save)", saves[1]);

		Assert.True(Scenes.press(saves[0]));
		Assert.Equal("Level 4\nYour House", Object.FindObjectOfType<GuiGameList>().txtInfo.text);

		// Cancel keeps the file; the confirm deletes it
		Assert.True(Scenes.press("DeleteGame"));
		Assert.Equal(new List<string> { "DeleteGameConfirm", "Cancel" }, Scenes.shownCommands());
		Assert.True(Scenes.press("Cancel"));
		Assert.True(File.Exists(Path.Combine(dataPath, filename)));
		Assert.True(Scenes.press("DeleteGame"));
		Assert.True(Scenes.press("DeleteGameConfirm"));

		Assert.False(File.Exists(Path.Combine(dataPath, filename)));
		saves = entries();
		Assert.Single(saves);
		Assert.EndsWith("  (Auto Save)", saves[0]);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
