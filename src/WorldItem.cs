/*
 * A pickup in the world that registers with WorldObjectStore while it exists. Activating it takes
 * the item at once, or, for furniture, opens a confirm dialog whose confirm event calls takeItem.
 * Taking adds quantity copies to the player's inventory and destroys the object, and OnDestroy
 * then unregisters it.
 */
using UnityEngine;

public class WorldItem : SimpleEventHandler {

	public string itemId;
	public int quantity = 1;

	// Use this for initialization
	void Awake () {
		// The body stays asleep until something wakes it.
		if (GetComponent<Rigidbody> () != null) {
			GetComponent<Rigidbody>().Sleep();
		}
	}
	
	void Start () {
		gameObject.name = ItemDefMgr.getItemDef (itemId).name;
		if (WorldObjectStore.instance != null) {
			WorldObjectStore.instance.addWorldItem (this);
		}
	}

	void OnDestroy() {
		if (WorldObjectStore.instance != null) {
			WorldObjectStore.instance.removeWorldItem (this);
		}
	}

	public override void onEvent (SimpleGUIElement elem) { // On the modal confirmation dialog.
		// Only the confirm event name leads to takeItem, so cancelling does nothing.
		if (elem.elemData1 == "ConfirmLootWorld") {
			takeItem();
		}
	}

	public void onActivate() {
		string msg = string.Empty;
		bool confirmationRequired = false;
		ItemDef itemDef = ItemDefMgr.getItemDef(itemId);

		if (itemDef.type == ItemDef.ItemType.FURNITURE) {
			confirmationRequired = true;
			msg = "Pick up this item?";
		}

		if (confirmationRequired) {
			GuiConfirmDialog.instance.showConfirmDialog(this, false, msg, this, "ConfirmLootWorld", "Cancel", 1f);
		} else {
			takeItem();
		}

	}

	public void takeItem() {
		SoundPoolMgr.instance.playClip(PlayerInterface.instance.currentActor.gameObject, MyGameMgr.getInstance ().clipTake);
		// Adds one inventory instance per unit, so a quantity of 3 adds three and zero adds none.
		for (int i = 0; i < quantity; ++i) {
			PlayerInterface.instance.currentActor.inventory.addItemInstance (ItemDefMgr.getItemDef (itemId));
		}
		GameEventLog.instance.onGameEvent ("Item: " + ItemDefMgr.getItemDef (itemId).name);
		SwipeLook.instance.clearLook ();
		Destroy (gameObject);
	}
}
