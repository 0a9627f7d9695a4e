/*
 * Removes up to a given number of copies of an item from the current player actor's inventory, and
 * can log a message naming the item.
 */
using UnityEngine;

public class EvtRemoveItem : CutSceneEvent
{
	protected string 			itemId;
	protected bool				showMessage;
	protected int				quantity = 1;

	public static EvtRemoveItem create(string itemId, int quantity, bool showMessage)
	{
		EvtRemoveItem evt = (EvtRemoveItem)ScriptableObject.CreateInstance(typeof(EvtRemoveItem));

		evt.itemId = itemId;
		evt.quantity = quantity;
		evt.showMessage = showMessage;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		// Each pass looks the item up again and removes one instance. With quantity 3 and two
		// copies held, two are removed and the third pass finds nothing. A quantity of zero or
		// less removes nothing.
		for(int i=0; i<quantity; i++)
		{
			ItemInstance itemInstance = PlayerInterface.instance.currentActor.inventory.findItembyId(itemId);
			if(itemInstance != null)
			{
				PlayerInterface.instance.currentActor.inventory.removeItemInstance(itemInstance);
			}
		}
		
		if(showMessage)
		{
			// Logged whenever showMessage is set, even if no copy was found to remove.
			GameEventLog.instance.onGameEvent("Removed Item:\n" + ItemDefMgr.getItemDef(itemId).name);
		}
		
		setComplete();
    }
}
