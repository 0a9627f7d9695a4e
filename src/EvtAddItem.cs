/*
 * Cut-scene event that gives the player's current actor gold, copies of an item, or both,
 * optionally equipping the item and logging messages, then completes in the same step.
 */
using UnityEngine;

public class EvtAddItem : CutSceneEvent 
{
	protected string 	itemId;
	protected bool		autoEquip;
	protected bool		showMessage;
	protected int 		quantity = 1;
	public int			giveGold = 0;
	
	//-------------------------------------------------------
	public static EvtAddItem create(int giveGold, string itemId, int quantity, bool autoEquip, bool showMessage)
	{
		EvtAddItem evt = (EvtAddItem)ScriptableObject.CreateInstance(typeof(EvtAddItem));
		evt.giveGold = giveGold;
		evt.itemId = itemId;
		evt.quantity = quantity;
		evt.autoEquip = autoEquip;
		evt.showMessage = showMessage;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		// Any nonzero amount goes to modifyGold, so a negative giveGold is passed through as well.
		if (giveGold != 0)
		{
			PlayerInterface.instance.currentActor.inventory.modifyGold(giveGold);
			if (showMessage)
			{
				GameEventLog.instance.onGameEvent("Received Gold: " + giveGold, MyGameMgr.getInstance().iconTexCoins);
			}
		}

		// Util.isValid gates all item handling; the loop runs quantity times, so 3 adds three
		// separate instances and 0 or less adds none.
		if (Util.isValid(itemId))
		{
			for (int x = 0; x<quantity; x++)
			{
				PlayerInterface.instance.currentActor.inventory.addItemInstance( ItemDefMgr.getItemDef(itemId) );
			}

			if (autoEquip)
			{
				// After adding, the instance found by id is equipped only if its definition names
				// a slot other than None.
				ItemInstance item = PlayerInterface.instance.currentActor.inventory.findItembyId(itemId);
				Inventory.EquipSlot slotId = item.def.slot;
				
				if (slotId != Inventory.EquipSlot.None)
				{
					PlayerInterface.instance.currentActor.inventory.equip(item, slotId);
				}
			}
			
			if (showMessage)
			{
				// The message looks the item up again by id for its icon and takes the displayed
				// name from the item definition.
				ItemInstance item = PlayerInterface.instance.currentActor.inventory.findItembyId(itemId);
				GameEventLog.instance.onGameEvent("Received Item:\n" + ItemDefMgr.getItemDef(itemId).name, item.getGuiIconTexture());
			}
		}
		
		setComplete();
	}
}
