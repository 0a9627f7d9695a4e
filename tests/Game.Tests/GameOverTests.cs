using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J7 Death and game over: the player's death shows the game-over screen, whose Continue loads the
// latest save through the loader; the game menu's main menu button, once confirmed, goes back to
// the main menu.
public class GameOverTests
{
	static GameActor die()
	{
		GameActor player = PlayerDataMgr.instance.mainActor;
		player.applyHealthChange(-10000f, null);
		Assert.True(player.isDead);
		Assert.True(Scenes.runUntil(() => Scenes.isShown(MyGameMgr.TAG_GUI_GAME_OVER), 100));
		Assert.False(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		return player;
	}

	[Fact]
	public void deathShowsGameOverAndContinueLoadsTheLatestSave()
	{
		Play.newGame();
		int tickSaved = MyGameMgr.gameTick;
		MyGameMgr.getInstance().wait(5);
		GameActor player = die();
		Assert.True(Scenes.press("Continue"));

		// the new game's autosave is back: its time of day, not the hour of death
		Assert.InRange(MyGameMgr.gameTick, tickSaved, tickSaved + 20);
		Assert.Equal("PlayerHouse", Application.loadedLevelName);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.False(player.isDead);
		Assert.Equal((int)player.getMaxHealth(), player.currentHealth);
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		Assert.False(Scenes.isShown(MyGameMgr.TAG_GUI_GAME_OVER));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void gameMenusMainMenuReturnsOnlyOnceConfirmed()
	{
		Play.newGame();
		Assert.True(Scenes.press("Menu"));
		Assert.True(Scenes.press("MainMenu"));
		Assert.Equal(new List<string> { "MainMenuReturn", "Cancel" }, Scenes.shownCommands());
		Assert.True(Scenes.press("Cancel"));
		Assert.Equal("PlayerHouse", Application.loadedLevelName);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);

		Assert.True(Scenes.press("MainMenu"));
		Assert.True(Scenes.press("MainMenuReturn"));
		Assert.True(Scenes.runUntil(Scenes.isMainMenuShown, 100));
		Assert.Equal(MyGameMgr.GlobalState.MAIN_MENU, MyGameMgr.globalState);
		Assert.False(Scenes.isShown(Scenes.TAG_GUI_GAME_MENU));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
