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

		SimpleGUIElement page2 = GuiReadPanel.instance.GetComponent<SimpleGUIContainer>().getChildren().Find(e => e.getTextElement() != null && e.getTextElement().text == "Page 2");
		Assert.True(SimpleGUI.instance.pressElement(page2));
		Scenes.runFrames(5);
		Assert.Equal("Something scratches in the storeroom at night.", GuiReadPanel.instance.txt.text);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
