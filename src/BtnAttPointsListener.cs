/*
 * When shown, an enabled element hides itself if the current actor has no attribute points left to
 * spend.
 */
using UnityEngine;

public class BtnAttPointsListener : SimpleEventHandler
{
	private void Start()
	{
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		if (elem.isEnabled && PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend < 1)
		{
			elem.hide(true);
		}
	}
}
