/*
 * Stores the slider's value as the saved sensitivity option and, when shown, loads it back
 * (default 0.3) into the slider.
 */
using UnityEngine;

public class BtnSensitivitySlider : SimpleEventHandler {

	// Use this for initialization
	void Start() {
		
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		updateSensitivity(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) { 
		float fSlider = PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY, 0.3f);
		
		// The cast assumes the element is a SimpleSlider.
		SimpleSlider slider = (SimpleSlider)elem;
		slider.updateSlider(fSlider);
	}
	
	public void updateSensitivity(float fSlider) { 
		PlayerPrefs.SetFloat( MyGameMgr.OPTION_SENSITIVITY, fSlider);
	}
	
}
