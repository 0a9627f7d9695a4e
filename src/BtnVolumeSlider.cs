/*
 * Sets the music AudioSource volume from the slider and saves it; on show, loads the saved value
 * (default 0.4) into the slider.
 */
using UnityEngine;

public class BtnVolumeSlider : SimpleEventHandler {

	private SwipeLook swipeLook;

	// Use this for initialization
	void Start () {
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		updateVolume(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) { 
		float fSlider = PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.4f);
		// The cast assumes the element is a SimpleSlider.
		SimpleSlider slider = (SimpleSlider)elem;
		slider.updateSlider(fSlider);
	}
	
	public void updateVolume(float fSlider) { 
		MusicMgr.instance.GetComponent<AudioSource>().volume = fSlider;
		
		PlayerPrefs.SetFloat( MyGameMgr.OPTION_MUSIC_VOLUME, fSlider);
	}
}
