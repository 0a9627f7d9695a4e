/*
 * Flips the invert-Y option, starting from its saved PlayerPrefs value (default 0, off). It saves
 * the new value and labels the button "Yes" or "No".
 */
using UnityEngine;

public class BtnInvertYToggle : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		MyGameMgr.optionInvertY = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_INVERT_Y, 0));
		MyGameMgr.optionInvertY = !MyGameMgr.optionInvertY;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_INVERT_Y, GameUtil.convertBoolToInt(MyGameMgr.optionInvertY));
		updateLabel(elem);
	}

	/// <summary>
	/// On display the label follows the in-memory flag, not PlayerPrefs.
	/// </summary>
	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionInvertY)
		{
			elem.setLabelText("Yes");
		}
		else
		{
			elem.setLabelText("No");
		}
	}
}
