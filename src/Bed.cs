using UnityEngine;

/// <summary>
/// A bed to rest in: activating it opens the rest panel, which heals the player and passes the
/// hours chosen. Resting is refused while the player is in combat.
/// </summary>
public class Bed : MonoBehaviour
{
	public static string TAG_GUI_REST = "GuiRest";

	public string msgInCombat = "You cannot rest while enemies are near.";

	public void onActivate()
	{
		if (CutScene.cutSceneIsRunning) {
			return;
		}
		if (PlayerInterface.instance.currentActor.isInCombat()) {
			MyGameMgr.getInstance().showMessage(msgInCombat);
			return;
		}
		GuiRestPanel.instance.setTargetBed(this);
		SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_REST);
	}
}
