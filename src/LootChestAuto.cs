using UnityEngine;

/// <summary>
/// A chest whose contents go straight to the player on activation, without the loot screen. It can
/// be emptied once; the LOOT achievement for its id remembers that across saves.
/// </summary>
public class LootChestAuto : MonoBehaviour
{
	public string chestId;
	public string lootId;
	public string[] itemIds;
	public int gold;
	public string msgEmpty = "It's empty.";

	protected string getAchievementId()
	{
		return AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOOT, Util.isValid(chestId) ? chestId : gameObject.name);
	}

	public bool isLooted()
	{
		return PlayerDataMgr.instance.achievementMgr.verifyAchievement(getAchievementId());
	}

	public void onActivate()
	{
		if (isLooted()) {
			if (Util.isValid(msgEmpty)) {
				MyGameMgr.getInstance().showMessage(msgEmpty);
			}
			return;
		}
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}

		Inventory inventory = PlayerInterface.instance.currentActor.inventory;
		if (Util.isValid(lootId)) {
			LootDef lootDef = LootDefMgr.getLootDef(lootId);
			if (lootDef != null) {
				foreach (string itemId in lootDef.generateLootItemDefs()) {
					giveItem(inventory, itemId);
				}
				giveGold(inventory, lootDef.generateGold());
			}
		}
		if (itemIds != null) {
			for (int i = 0; i < itemIds.Length; i++) {
				giveItem(inventory, itemIds[i]);
			}
		}
		giveGold(inventory, gold);

		PlayerDataMgr.instance.achievementMgr.ensureAchievement(getAchievementId());
		SoundPoolMgr.instance.playClip(PlayerInterface.instance.currentActor.gameObject, MyGameMgr.getInstance().clipTake);
	}

	protected void giveItem(Inventory inventory, string itemId)
	{
		ItemDef def = ItemDefMgr.getItemDef(itemId);
		if (def == null) {
			return;
		}
		inventory.addItemInstance(def);
		GameEventLog.instance.onGameEvent("Item: " + def.name);
	}

	protected void giveGold(Inventory inventory, int amount)
	{
		if (amount <= 0) {
			return;
		}
		inventory.modifyGold(amount);
		GameEventLog.instance.onGameEvent("Gold: " + amount, MyGameMgr.getInstance().iconTexCoins);
	}
}
