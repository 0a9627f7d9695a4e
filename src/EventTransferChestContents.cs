/*
 * Inspector component that builds an event transferring a loot chest's contents, with the
 * reverseTransfer flag passed through unchanged.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventTransferChestContents")]
public class EventTransferChestContents : CutSceneEventSimple 
{
	public LootChest	chest;
	public bool			reverseTransfer;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtTransferChestContents.create(chest, reverseTransfer));
	}
}
