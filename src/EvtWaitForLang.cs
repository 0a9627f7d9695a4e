using UnityEngine;

/// <summary>
/// Holds a first-run cut scene until a language has been chosen (BtnLanguageChoose sets
/// isLangDone).
/// </summary>
public class EvtWaitForLang : CutSceneEvent
{
	public static bool isLangDone;

	public static EvtWaitForLang create()
	{
		EvtWaitForLang evt = (EvtWaitForLang)ScriptableObject.CreateInstance(typeof(EvtWaitForLang));
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		isLangDone = false;
	}

	public override void onUpdate(CutScene cs)
	{
		if (isLangDone) {
			setComplete();
		}
	}

	public override void onSkip(CutScene cs)
	{
	}
}
