/*
 * Editor component that queues one item-granting event, passing gold, item id, quantity (1 by
 * default), auto-equip and message flags straight to EvtAddItem.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventAddItem")]

public class EventAddItem : CutSceneEventSimple
{
    //--------- EventAddItem ---------
    public int giveGold;
    public string itemId;
    public int quantity = 1;
    public bool autoEquip;
    public bool showMessage = true;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtAddItem.create(giveGold, itemId, quantity, autoEquip, showMessage);
    }
}
