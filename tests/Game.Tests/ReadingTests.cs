using UnityEngine;
using Xunit;

// J16 Reading: GuiReadPanel.setJournalEntryId, then the panel on show lists the entry's pages from
// Data/journalDatabase and shows the selected page's text in black.
public class ReadingTests
{
	[Fact]
	public void readPanelShowsTheJournalEntryPageByPage()
	{
		Play.newGame();

		GuiReadPanel.instance.setJournalEntryId("HouseNotes");
		SimpleGUI.instance.showOnlyElementsWithTag("GuiRead");
		Scenes.runFrames(5);
		Assert.Equal("The roof leaks again. Buy nails from the trader.", GuiReadPanel.instance.txt.text);
		Assert.Equal(Color.black, GuiReadPanel.instance.txt.color);
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("Read_HouseNotes"));

		Assert.True(Scenes.press("Page 2"));
		Assert.Equal("Something scratches in the storeroom at night.", GuiReadPanel.instance.txt.text);
		Assert.True(Scenes.press("CloseRead"));
		Assert.True(Scenes.isShown(Scenes.TAG_GUI_INVENTORY));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
