using UnityEngine;

/// <summary>
/// A tutorial hint about a GUI element: the element is shown while the hint is up.
/// </summary>
public class TutorialStepShowGuiElement : TutorialStep
{
	protected SimpleButton elem;

	public TutorialStepShowGuiElement(string stepId, string text, SimpleButton elem)
		: base(stepId, text)
	{
		this.elem = elem;
	}

	public override void onBegin()
	{
		if (elem != null) {
			elem.show(false);
		}
		base.onBegin();
	}
}
