/*
 * Turns a 0..1 slider into a blend of neighbouring skin colors, on both slider events and when the
 * slider is shown.
 */
using UnityEngine;

public class BtnSkinColor : SimpleEventHandler {
		
	public Color[] skinColorOptions;
	
	// *** SimpleEventHandler methods
	public BtnSkinColor () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		updateSkinColor(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) { 
		MonoBehaviour.print("******************OnShow skin color slider:");
		updateSkinColor(elem.elemFloat);
	}
	public void updateSkinColor (float fSlider) {
		// One fewer than the color count; example: 5 colors give 4 segments of 0.25.
		int numOptions = skinColorOptions.Length - 1;
		float step = 1.0f / numOptions;
		
		// Example: fSlider 0.6 gives segment 2, blending color 2 toward color 3 with tlerp 0.4.
		int indexStart = (int)( fSlider / step );
		int indexEnd = indexStart + 1;
		if( indexEnd > numOptions) { 
			indexEnd = numOptions;	
		}
		
		float minIndex = indexStart * step;
		float maxIndex = indexEnd * step;
		
		float tlerp = 1.0f;
		
		if( indexStart == indexEnd ) { // will happen if at end
			tlerp = 1.0f;	
		}
		else {
			tlerp = (fSlider - minIndex) / (maxIndex - minIndex);
		}
		
		Color colorToSet = Color.Lerp( skinColorOptions[indexStart], skinColorOptions[indexEnd], tlerp );
	}
}
