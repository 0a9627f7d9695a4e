using UnityEngine;

/// <summary>
/// The jail of a town. Sending the player here takes the stolen goods, locks the cell gate, puts
/// the player's belongings in the evidence chest and clears his standing with the town's law (so its
/// jailer talks to him); the release (dialog action RELEASE_JAIL) opens the cell and hands the
/// belongings back.
/// </summary>
public class Jail : MonoBehaviour
{
	public static Jail instance;

	public FactionMgr.FactionId lawFaction = FactionMgr.FactionId.CALLAHEIM_LAW;
	public Gate cellGate;
	public LootChest chestBelongings;
	public Transform tRelease;
	public string msgJailed = "You have been sent to jail.";
	public string msgReleased = "You are free to go.";

	public bool isJailed;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public void onSendToJail()
	{
		isJailed = true;
		Inventory inventory = PlayerInterface.instance.currentActor.inventory;

		// Stolen goods are taken for good.
		foreach (ItemInstance item in inventory.getAllItems()) {
			if (item.isStolen) {
				inventory.removeItemInstance(item);
			}
		}
		if (chestBelongings != null) {
			inventory.moveAllTo(chestBelongings.getInventory());
		}

		if (cellGate != null && cellGate.isOpen) {
			cellGate.close(false);
		}

		// The crime is answered: a negative standing with the law goes back to neutral.
		if (FactionMgr.instance != null && FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, lawFaction) < 0) {
			FactionMgr.instance.setFactionRating(FactionMgr.FactionId.PLAYER, lawFaction, 0);
		}
		if (Util.isValid(msgJailed)) {
			GameEventLog.instance.onGameEvent(msgJailed);
		}
	}

	public void onReleaseJail()
	{
		isJailed = false;
		if (chestBelongings != null) {
			chestBelongings.getInventory().moveAllTo(PlayerInterface.instance.currentActor.inventory);
		}
		if (cellGate != null && !cellGate.isOpen) {
			cellGate.open(true);
		}
		if (tRelease != null) {
			PlayerInterface.instance.currentActor.setWorldPositionAndRotation(tRelease.position, Quaternion.Euler(0f, tRelease.eulerAngles.y, 0f));
		}
		if (Util.isValid(msgReleased)) {
			GameEventLog.instance.onGameEvent(msgReleased);
		}
	}
}
