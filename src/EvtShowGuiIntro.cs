/*
 * Shows the player interface's stick and action button together through one call to the GUI
 * manager, then completes at once.
 */
using UnityEngine;

public class EvtShowGuiIntro : CutSceneEvent 
{
	public static EvtShowGuiIntro create()
	{
		EvtShowGuiIntro evt = (EvtShowGuiIntro)ScriptableObject.CreateInstance(typeof(EvtShowGuiIntro));
		return evt;
	}
	
	public override void onActivate(CutScene cs)
	{
		SimpleGUIElement[] guiElements = new SimpleGUIElement[2];
		
		guiElements[0] = PlayerInterface.instance.stick;
		guiElements[1] = PlayerInterface.instance.actionBtn;
		
		SimpleGUI.instance.showElements(guiElements);
		
		setComplete();
	}
}
