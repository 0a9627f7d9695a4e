/*
 * Sets the language named by the button's first data string and marks the language wait as done.
 */
using UnityEngine;

public class BtnLanguageChoose : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		LanguageMgr.setCurrentLanguage(elem.elemData1);
		EvtWaitForLang.isLangDone = true;
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
	}
}
