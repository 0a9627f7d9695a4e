/*
 * Shows the GUI elements that carry a tag and completes at once. With showOnly set, it calls the
 * manager's show-only variant for the tag instead of plain showing.
 */
using UnityEngine;

public class EvtShowGui : CutSceneEvent 
{
	protected string 			guiTag;
	protected bool				showOnly;

	public static EvtShowGui create(string guiTag, bool showOnly)
	{
		EvtShowGui evt = (EvtShowGui)ScriptableObject.CreateInstance(typeof(EvtShowGui));

		evt.guiTag = guiTag;
		evt.showOnly = showOnly;

		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		if(showOnly)
		{
			SimpleGUI.instance.showOnlyElementsWithTag(guiTag);
		}
		else
		{
			SimpleGUI.instance.showElementsWithTag(guiTag);
		}

		setComplete();
	}

}
