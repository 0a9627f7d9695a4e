/*
 * Tracks a talent enchantment's expiry: resetDuration sets the expiry tick from the current game
 * tick, and isExpired reports true once that tick has passed.
 */
using System.Xml.Serialization;

public class ItemEnchantment
{
	public string enchantName;
	public string talentId;
	public int talentLevel;
	public int gameTickExpire;

	public ItemEnchantment()
	{
	}

	public void resetDuration(int durationTicks)
	{
		gameTickExpire = MyGameMgr.gameTick + durationTicks;
	}

	public bool isExpired()
	{
		if (MyGameMgr.gameTick > gameTickExpire) {
			return true;
		}
		
		return false;
	}
}
