/*
 * Moves to the next language in LanguageMgr.Languages, starting from the saved index, and labels
 * the button with the matching entry of LanguageDesc.
 */
using UnityEngine;

public class BtnLanguageToggle : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		int num = PlayerPrefs.GetInt(MyGameMgr.OPTION_LANGUAGE, 0);
		num++;
		// Past the last entry the index wraps: with three languages, saved index 2 becomes 3,
		// which resets to 0.
		if (num >= LanguageMgr.Languages.Length)
		{
			num = 0;
		}
		LanguageMgr.setCurrentLanguage(LanguageMgr.Languages[num]);
		updateLabel(elem);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	protected void updateLabel(SimpleGUIElement elem)
	{
		// The label index is read from PlayerPrefs, not taken from the value chosen in onEvent.
		int num = PlayerPrefs.GetInt(MyGameMgr.OPTION_LANGUAGE, 0);
		elem.setLabelText(LanguageMgr.LanguageDesc[num]);
	}
}
