/*
 * Tracks live WorldItems and writes each one's id, position and rotation into its data table on
 * save. Items add themselves in Start and remove themselves in OnDestroy. The store registers with
 * GameMgr in Awake for init and save callbacks, and at init level three it restores nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldObjectStore : GameBehaviourPersistent {

	public static string PROP_WORLD_ITEM_COUNT = "worldItemCount";

	public static WorldObjectStore instance;
	
	protected List<WorldItem> listWorldItems = new List<WorldItem>();

	// Use this for initialization
	void Awake () {
	
		instance = this;
		
		ID = generateID ();
		
		
		GameMgr.registerGameBehaviour(this);
	}

	// Invoked by GameMgr if this class registers for callback
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			restoreContents();
		}
	}

	public void addWorldItem(WorldItem worldItem) {
		if (!listWorldItems.Contains (worldItem)) {
			listWorldItems.Add (worldItem);
		}
	}
	public void removeWorldItem(WorldItem worldItem) {
		listWorldItems.Remove (worldItem);
	}

	protected void restoreContents() {
		// Do not instantiate any game overworld items.
	}

	protected string getBaseDataId(int index, string suffix) {
		// Builds the key for one saved item. For example, index 2 with suffix "pos" gives
		// "obj.2.pos".
		return "obj." + index + "." + suffix;
	}

	public override void onGameSave() {
		DataTable dataTable = getDataTable ();
		// The count is written first so a reader knows how many indexed entries follow. Entries
		// follow list order.
		dataTable.setInt (PROP_WORLD_ITEM_COUNT, listWorldItems.Count);
		int index = 0;
		foreach (WorldItem worldItem in listWorldItems) {
			dataTable.setString(getBaseDataId(index, "id"), worldItem.itemId);
			dataTable.setVector3(getBaseDataId(index, "pos"), worldItem.transform.position);
			// Rotation is stored as Euler angles in degrees. Quantity is not saved.
			dataTable.setVector3(getBaseDataId(index, "rot"), worldItem.transform.rotation.eulerAngles);
			index++;
		}
	}
}
