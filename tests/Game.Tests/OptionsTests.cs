using UnityEngine;
using Xunit;

// J23 Options: the sliders and toggles of the options panel store their PlayerPrefs and set the
// option flags, NextQuality (in game the quality button, which shows each new value) cycles the
// graphics quality, Apply applies them and returns to the menu it came from; a chosen language is
// the one text defs answer in.
public class OptionsTests
{
	// leaves no stored options in this test's data folder
	static void clearOptions()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	static string label(string command)
	{
		return SimpleGUI.instance.findShownElement(command).getTextElement().text;
	}

	[Fact]
	public void optionsAreStoredAppliedAndKeptForTheNextRun()
	{
		string dataPath = Play.boot();
		AudioSource music = MusicMgr.instance.GetComponent<AudioSource>();
		Assert.Equal(0.4f, music.volume, 3);

		Assert.True(Scenes.press("Options"));
		Assert.Equal("No", label("InvertY"));
		Assert.Equal("Virtual Stick", label("VirtualButtons"));
		Assert.Equal("English", label("Language"));
		Assert.True(Scenes.press("Volume"));			// the middle of the track
		Assert.Equal(0.5f, music.volume, 3);
		// a touch at 0.8 of the sensitivity slider sets it alone
		SimpleGUIElement sensitivity = SimpleGUI.instance.findShownElement("Sensitivity");
		sensitivity.calcScreenRect();
		Scenes.tap(new Vector2(sensitivity.r.left + sensitivity.r.getWidth() * 0.8f, sensitivity.r.getCenter().y));
		Assert.Equal(0.5f, music.volume, 3);
		Assert.True(Scenes.press("InvertY"));
		Assert.True(Scenes.press("VirtualButtons"));
		Assert.True(Scenes.press("ActionStyle"));
		Assert.True(Scenes.press("Language"));
		Assert.True(Scenes.press("NextQuality"));		// Very High wraps to Low
		Assert.Equal("Yes", label("InvertY"));
		Assert.Equal("Tap to Move", label("VirtualButtons"));
		Assert.Equal("Floating", label("ActionStyle"));
		Assert.Equal("Deutsch", label("Language"));
		Assert.Equal("Dein Haus", LocationDefMgr.getLocationDef("PlayerHouse").getText());

		Assert.True(Scenes.press("ApplyOptions"));
		Assert.True(Scenes.isMainMenuShown());
		Assert.True(MyGameMgr.optionInvertY);
		Assert.False(MyGameMgr.optionVirtualButtons);
		Assert.False(MyGameMgr.optionActionWheelFixed);
		Assert.Equal(MyGameMgr.DetailLevel.Low, MyGameMgr.detailLevel);
		Assert.Equal(0, Engine.ErrorCount);

		// The next run starts with them.
		MyGameMgr.detailLevel = MyGameMgr.DetailLevel.Very_High;
		LanguageMgr.currentLanguage = LanguageMgr.ENGLISH;
		Play.boot(dataPath);
		Assert.Equal(0.5f, MusicMgr.instance.GetComponent<AudioSource>().volume, 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY, 0f), 3);
		Assert.True(MyGameMgr.optionInvertY);
		Assert.Equal(MyGameMgr.DetailLevel.Low, MyGameMgr.detailLevel);
		Assert.Equal(LanguageMgr.GERMAN, LanguageMgr.currentLanguage);
		clearOptions();
	}

	[Fact]
	public void inGameOptionsReturnToTheGameMenuAndTheLanguageStepSetsTheLanguage()
	{
		Play.newGame();
		Assert.True(Scenes.press("Menu"));
		Assert.True(Scenes.press("GameOptions"));
		Assert.True(Scenes.isShown(Scenes.TAG_GUI_OPTIONS_GAME));
		Assert.Equal("Very High", label("Quality"));
		Assert.True(Scenes.press("Quality"));			// Very High wraps to Low
		Assert.Equal("Low", label("Quality"));
		Assert.True(Scenes.press("Quality"));
		Assert.Equal("Medium", label("Quality"));
		Assert.True(Scenes.press("ApplyOptions"));
		Assert.True(Scenes.isShown(Scenes.TAG_GUI_GAME_MENU));
		Assert.False(Scenes.isShown(Scenes.TAG_GUI_OPTIONS_GAME));
		Assert.Equal(MyGameMgr.DetailLevel.Medium, MyGameMgr.detailLevel);
		Assert.True(Scenes.press("CloseMenu"));
		Assert.False(GameMgr.instance.isGamePaused());

		// the first run's language step ends with the choice
		EvtWaitForLang.isLangDone = false;
		SimpleGUI.instance.showOnlyElementsWithTag(Scenes.TAG_GUI_CHOOSE_LANGUAGE);
		Assert.True(Scenes.press(LanguageMgr.GERMAN));
		Assert.True(EvtWaitForLang.isLangDone);
		Assert.Equal("Dein Haus", LocationDefMgr.getLocationDef("PlayerHouse").getText());
		Assert.True(Scenes.press(LanguageMgr.FRENCH));		// no French name: the English one
		Assert.Equal("Your House", LocationDefMgr.getLocationDef("PlayerHouse").getText());
		Assert.Equal(0, Engine.ErrorCount);
		clearOptions();
	}
}
