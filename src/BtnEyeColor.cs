/*
 * Routes both slider changes and the slider being shown to updateEyeColor with the slider's float,
 * so both paths apply the same value.
 */
using UnityEngine;

public class BtnEyeColor : SimpleEventHandler {

	public Color[] eyeColorOptions;
	
	// *** SimpleEventHandler methods
	public BtnEyeColor () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		updateEyeColor(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) { 
		// Logs on every show of the slider.
		MonoBehaviour.print("******************OnShow eye color slider:");
		updateEyeColor(elem.elemFloat);
	}
	
	public void updateEyeColor (float fSlider) {
	}
}
