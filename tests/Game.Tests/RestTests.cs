using UnityEngine;
using Xunit;

// J27 Resting: a Bed opens GuiRestPanel; OK with the hours picked fades out, restores health and
// mana, passes the hours on the clock (MyGameMgr.wait) and gives the "rested" talent's buff.
public class RestTests
{
	[Fact]
	public void restingInBedHealsPassesTheHoursAndLeavesThePlayerRested()
	{
		GameActor player = Play.newGame();
		GameObject bed = new GameObject("Bed", typeof(BoxCollider), typeof(Bed));

		// no rest while in combat
		player.applyHealthChange(-30, null);
		player.setCurrentMana(0);
		bed.SendMessage("onActivate");
		Assert.False(Scenes.isShown(Bed.TAG_GUI_REST));

		Scenes.runFrames((int)(GameActor.COMBAT_TIME * 30) + 10);
		Assert.True(player.currentHealth < player.getMaxHealth());
		bed.SendMessage("onActivate");
		Assert.True(Scenes.isShown(Bed.TAG_GUI_REST));

		int tickStart = MyGameMgr.gameTick;
		Assert.True(Scenes.press("Hours"));
		Assert.Equal(13, GuiRestPanel.instance.sliderHour.hours);
		Assert.True(Scenes.press("OK"));
		Assert.True(Scenes.runUntil(() => Scenes.isShown(MyGameMgr.TAG_GUI_GAME), 150));

		Assert.Equal((int)player.getMaxHealth(), player.currentHealth);
		Assert.Equal((int)player.getMaxMana(), player.currentMana);
		Assert.InRange(MyGameMgr.gameTick - tickStart, 13 * MyGameMgr.TICKS_PER_HOUR, 13 * MyGameMgr.TICKS_PER_HOUR + 10);
		Assert.NotNull(player.gameEffectMgr.getGameEffectByStackGroup("Rested"));
		Assert.Equal(10, player.attMgr.getAttributeValueInt(Attribute.AttributeId.XP_BONUS));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
