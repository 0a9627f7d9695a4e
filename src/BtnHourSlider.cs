/*
 * Maps a slider to a whole number of hours and shows it with the game time that many hours past
 * the current tick.
 */
using UnityEngine;

public class BtnHourSlider : SimpleEventHandler {
	public int hours;
	
	public SimpleText txtHours;
	
	// *** SimpleEventHandler methods
	public BtnHourSlider () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		updateText(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem) { 
		SimpleSlider slider = GetComponent<SimpleSlider>();
				
		int num = 24;
		// One slider step per hour.
		slider.controlStep = 1.0f / num;
		
		updateText(elem.elemFloat);
	}
	
	
	public void updateText (float fSlider) {
		int num = 24;
		int newOption = 0;
		float step = 1.0f / num;
		
		// Bands are closed at both ends and a later match overwrites an earlier one, so results
		// run 1..24. Example: fSlider 0.3 lies in band 7 (0.2917..0.3333), giving 8 hours; 0 gives
		// 1.
		for( int i = 0; i < num; i++) {
			float minIndex = i * step;
			float maxIndex = (i+1) * step;
			
			if(fSlider >= minIndex &&  fSlider <= maxIndex) {
				newOption = i + 1;
			}
		}
				
		hours = newOption;
		
		int tick = MyGameMgr.gameTick + hours * MyGameMgr.TICKS_PER_HOUR;
		txtHours.setText( hours.ToString() + " hours (" + MyGameMgr.getTimeDesc(tick) + ")" );
	}
}
