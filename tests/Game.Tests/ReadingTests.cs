using UnityEngine;
using Xunit;

// J16 Reading: a book selected in the inventory offers Read, which opens the read panel on the
// journal entry the book's data names; the panel lists the entry's pages from Data/journalDatabase
// and shows the selected page's text in black.
public class ReadingTests
{
	[Fact]
	public void readPanelShowsTheJournalEntryPageByPage()
	{
		Play.newGame().inventory.addItemInstance(ItemDefMgr.getItemDef("HouseNotes"));
		Assert.True(Scenes.press("Inventory"));
		Assert.True(Scenes.press("Notes on the House"));
		Assert.True(Scenes.press("Read"));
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
