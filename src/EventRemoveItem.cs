/*
 * Inspector component that builds an item-removal event from an item id, a quantity defaulting to
 * 1 and a show-message flag defaulting to true.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventRemoveItem")]
public class EventRemoveItem : CutSceneEventSimple 
{
	public string 		itemId;
	public int 			quantity = 1;
	public bool			showMessage = true;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtRemoveItem.create(itemId, quantity, showMessage));
	}
}
