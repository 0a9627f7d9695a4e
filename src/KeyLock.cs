using UnityEngine;

/// <summary>
/// A lock on a door, gate or chest. It opens with its key item, or may be picked with a lockpick.
/// Once opened it stays open; the unlock is kept as a game flag (achievement) named after lockId.
/// </summary>
public class KeyLock : MonoBehaviour
{
	public static string LOCKPICK_ITEM_ID = "Lockpick";

	public string lockId;
	public string keyItemId;
	public bool consumeKey;
	/// <summary>
	/// 0 means the lock cannot be picked; otherwise it is subtracted from the pick chance.
	/// </summary>
	public int pickDifficulty;
	public string msgLocked = "It's locked.";

	protected bool unlocked;

	/// <summary>
	/// True when the object has no lock or the player gets through it now.
	/// </summary>
	public static bool tryActivate(GameObject obj)
	{
		KeyLock keyLock = obj.GetComponent<KeyLock>();
		if (keyLock == null || !keyLock.isLocked()) {
			return true;
		}
		return keyLock.tryUnlock();
	}

	protected string getFlagId()
	{
		return "KeyLock_" + (Util.isValid(lockId) ? lockId : gameObject.name);
	}

	public bool isLocked()
	{
		if (unlocked) {
			return false;
		}
		if (PlayerDataMgr.instance != null && PlayerDataMgr.instance.achievementMgr != null &&
			PlayerDataMgr.instance.achievementMgr.verifyAchievement(getFlagId())) {
			unlocked = true;
			return false;
		}
		return true;
	}

	public void unlock()
	{
		unlocked = true;
		PlayerDataMgr.instance.achievementMgr.ensureAchievement(getFlagId());
	}

	public void setLocked()
	{
		unlocked = false;
	}

	public bool tryUnlock()
	{
		Inventory inventory = PlayerInterface.instance.currentActor.inventory;

		if (Util.isValid(keyItemId)) {
			ItemInstance key = inventory.findItembyId(keyItemId);
			if (key != null) {
				GameEventLog.instance.onGameEvent("Unlocked with " + key.def.name);
				if (consumeKey) {
					inventory.consumeItemInstance(key);
				}
				unlock();
				return true;
			}
		}

		if (pickDifficulty > 0) {
			ItemInstance lockpick = inventory.findItembyId(LOCKPICK_ITEM_ID);
			if (lockpick != null) {
				// Agility adds to a base of 50 percent, e.g. agility 20 against difficulty 40 gives 30.
				int chance = 50 + PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt(Attribute.AttributeId.AGILITY) - pickDifficulty;
				chance = Mathf.Clamp(chance, 5, 95);
				if (Random.Range(0, 100) < chance) {
					GameEventLog.instance.onGameEvent("You picked the lock.");
					unlock();
					return true;
				}
				inventory.consumeItemInstance(lockpick);
				MyGameMgr.getInstance().showMessage("Your lockpick broke.");
				return false;
			}
		}

		if (Util.isValid(msgLocked)) {
			MyGameMgr.getInstance().showMessage(msgLocked);
		}
		return false;
	}
}
