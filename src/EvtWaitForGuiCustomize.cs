using UnityEngine;

/// <summary>
/// Holds the cut scene until the character customize screens are done (BtnApplyCustomize or
/// PanelChooseName set isCustomizeDone).
/// </summary>
public class EvtWaitForGuiCustomize : CutSceneEvent
{
	public static bool isCustomizeDone;

	public static EvtWaitForGuiCustomize create()
	{
		EvtWaitForGuiCustomize evt = (EvtWaitForGuiCustomize)ScriptableObject.CreateInstance(typeof(EvtWaitForGuiCustomize));
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		isCustomizeDone = false;
	}

	public override void onUpdate(CutScene cs)
	{
		if (isCustomizeDone) {
			setComplete();
		}
	}

	public override void onSkip(CutScene cs)
	{
	}
}
