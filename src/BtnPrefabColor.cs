/*
 * Blends between neighbouring colors in colorOptions by slider position and applies the result to
 * each listed customization prefab of the main actor.
 */
using UnityEngine;

public class BtnPrefabColor : SimpleEventHandler {
	
	public int[] prefabIndices;
	
	public Color[] colorOptions;
	
	
	// *** SimpleEventHandler methods
	public BtnPrefabColor () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		updateColor(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) { 
		MonoBehaviour.print("******************OnShow color slider:");
		updateColor(elem.elemFloat);
	}
	
	public void updateColor (float fSlider) {
		
		// Count of gaps between colors; example: 3 colors give 2 segments, step 0.5.
		int numOptions = colorOptions.Length - 1;
		float step = 1.0f / numOptions;
		
		// Example: fSlider 0.75 gives segment 1, so the blend runs from color 1 to color 2 with
		// tlerp 0.5.
		int indexStart = (int)( fSlider / step );
		int indexEnd = indexStart + 1;
		// At fSlider 1.0 the start index equals the last color, so the end is held there and tlerp
		// stays 1.
		if( indexEnd > numOptions) { 
			indexEnd = numOptions;	
		}
		
		float minIndex = indexStart * step;
		float maxIndex = indexEnd * step;
		
		float tlerp = 1.0f;
		
		if( indexStart == indexEnd ) { // will happen if at eol
			tlerp = 1.0f;	
		}
		else {
			tlerp = (fSlider - minIndex) / (maxIndex - minIndex);
		}
		
		Color colorToSet = Color.Lerp( colorOptions[indexStart], colorOptions[indexEnd], tlerp );
				
		for( int i = 0; i < prefabIndices.Length; i++) { 
			PlayerDataMgr.instance.mainActor.gameModel.setCustomizationPrefabColor(prefabIndices[i], colorToSet);
		}
	}
}
