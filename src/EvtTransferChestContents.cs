using UnityEngine;

/// <summary>
/// Moves everything in a chest to the player, or with reverseTransfer everything the player carries
/// into the chest (gold included), then continues at once.
/// </summary>
public class EvtTransferChestContents : CutSceneEvent
{
	protected LootChest chest;
	protected bool reverseTransfer;

	public static EvtTransferChestContents create(LootChest chest, bool reverseTransfer)
	{
		EvtTransferChestContents evt = (EvtTransferChestContents)ScriptableObject.CreateInstance(typeof(EvtTransferChestContents));
		evt.chest = chest;
		evt.reverseTransfer = reverseTransfer;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		transfer();
		setComplete();
	}

	public override void onSkip(CutScene cs)
	{
		// A skipped scene still moves the items, since later play depends on where they are.
		if (!isComplete()) {
			transfer();
		}
	}

	protected void transfer()
	{
		if (chest == null) {
			return;
		}
		Inventory playerInventory = PlayerInterface.instance.currentActor.inventory;
		if (reverseTransfer) {
			playerInventory.moveAllTo(chest.getInventory());
		}
		else {
			chest.getInventory().moveAllTo(playerInventory);
		}
	}
}
