/*
 * Flips the "action wheel fixed" option, saves it to PlayerPrefs and labels the button "Fixed" or
 * "Floating".
 */
using UnityEngine;

public class BtnActionStyleToggle : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		// Reads the saved value first (default 1, fixed), so the flip starts from what is stored
		// rather than from the in-memory flag.
		MyGameMgr.optionActionWheelFixed = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_ACTION_WHEEL_FIXED, 1));
		MyGameMgr.optionActionWheelFixed = !MyGameMgr.optionActionWheelFixed;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_ACTION_WHEEL_FIXED, GameUtil.convertBoolToInt(MyGameMgr.optionActionWheelFixed));
		updateLabel(elem);
	}

	/// <summary>
	/// The label shown on display comes from the in-memory flag.
	/// </summary>
	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionActionWheelFixed)
		{
			elem.setLabelText("Fixed");
		}
		else
		{
			elem.setLabelText("Floating");
		}
	}
}
