using UnityEngine;

/// <summary>
/// The player's own inventory panel: the current actor's items, equipped ones first and checked,
/// with his gold, weight and armour.
/// </summary>
public class GuiInventoryPlayer : GuiInventory
{
	public override void preShowContents(SimpleGUIContainer container)
	{
		setInventory(PlayerInterface.instance.currentActor.inventory);
		base.preShowContents(container);
	}

	public override void onRefreshContents()
	{
		refreshEquipStatus();
		refreshPlayerArmor();
	}
}
