/*
 * Announces a reward in the game event log, with a sound for gold and items, then holds the
 * cutscene for a set duration. A nonzero amount selects the gold, experience or faction message by
 * type. Otherwise an item id selects an item message with its icon. The timer starts on activation
 * and is checked on each update.
 */
using UnityEngine;

public class EvtReward : CutSceneEvent
{
	protected int				amount;
	protected RewardType 		type;
	protected string 			itemId;
	protected int				quantity;

	protected float				duration;
	protected float				timeFinished;

	public enum RewardType
	{
		Gold		= 0,
		Item		= 1,
		XP			= 2,
		Faction		= 3,
	}

	public static EvtReward create(float duration, int gold)
	{
		EvtReward evt = (EvtReward)ScriptableObject.CreateInstance(typeof(EvtReward));

		evt.itemId = null;
		evt.amount = gold;
		evt.type = RewardType.Gold;
		evt.duration = duration;

		return evt;
	}

	public static EvtReward create(float duration, int amount, RewardType type)
	{
		EvtReward evt = (EvtReward)ScriptableObject.CreateInstance(typeof(EvtReward));
		
		evt.itemId = null;
		evt.amount = amount;
		evt.type = type;
		evt.duration = duration;
		
		return evt;
	}

	public static EvtReward create(float duration, string itemId, int quantity)
	{
		EvtReward evt = (EvtReward)ScriptableObject.CreateInstance(typeof(EvtReward));

		evt.amount = 0;
		evt.type = RewardType.Item;
		evt.itemId = itemId;
		evt.quantity = quantity;
		evt.duration = duration;
		
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		// amount is checked before itemId, which is why the item factory sets amount to 0 to reach
		// the item branch. A nonzero amount paired with RewardType.Item matches no branch and logs
		// nothing.
		if(amount != 0)
		{
			if(type == RewardType.Gold)
			{
				GameEventLog.instance.onGameEvent(amount + " Gold", MyGameMgr.getInstance().iconTexCoins);
				SoundPoolMgr.instance.playClip(PlayerInterface.instance.currentActor.gameObject, MyGameMgr.getInstance().clipCoins);
			}
			else if(type == RewardType.XP)
			{
				GameEventLog.instance.onGameEvent("You gained experience", MyGameMgr.getInstance().iconTexXP);
			}
			else if(type == RewardType.Faction)
			{
				GameEventLog.instance.onGameEvent(amount + " Faction", ItemDefMgr.getGuiIconTextureBlank());
			}	
		}
		else if(itemId != null)
		{
			ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
			GameEventLog.instance.onGameEvent(itemDef.name, itemDef.getGuiIconTexture());
			SoundPoolMgr.instance.playClip(PlayerInterface.instance.currentActor.gameObject, MyGameMgr.getInstance().clipTake);
		}

		// Example: duration 1.5 at Time.time 10 completes on the first update at or after 11.5. A
		// duration of 0 or less completes on the first update.
		timeFinished = Time.time + duration;
	}
	
	public override void onUpdate(CutScene cs)
	{
		if(Time.time >= timeFinished)
		{
			setComplete();
		}
	}
	
	/// <summary>
	/// Skipping does nothing here.
	/// </summary>
	public override void onSkip(CutScene cs)
	{
	}
}
