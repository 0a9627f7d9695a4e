/*
 * Turns a 0..1 slider into a prefab option index for one customization slot of the current actor's
 * model.
 */
using UnityEngine;


public class BtnHairSlider : SimpleEventHandler {
	/// <summary>
	/// Index into the model's listPrefabCustomize, shared by onShowElement and updatePrefab.
	/// </summary>
	public int indexCustomization;
	
	// *** SimpleEventHandler methods
	public BtnHairSlider () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		
		updatePrefab(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem) { 
		SimpleSlider slider = GetComponent<SimpleSlider>();
		
		
		int num = PlayerInterface.instance.currentActor.gameModel.listPrefabCustomize[indexCustomization].prefabNames.Length;
		// One slider step per prefab option, so each notch lands in a separate band.
		slider.controlStep = 1.0f / num;
		
		updatePrefab(elem.elemFloat);
	}
	
	
	public void updatePrefab (float fSlider) {

		GameModelPrefabCustomization info = PlayerInterface.instance.currentActor.gameModel.listPrefabCustomize[indexCustomization];
		
		int num = info.prefabNames.Length;
		int newOption = 0;
		float step = 1.0f / num;
		
		// Splits 0..1 into num equal bands; the last band also takes its top edge so 1.0 maps to
		// the last option. Example: 4 prefabs, fSlider 0.6 lies in 0.5..0.75, giving option 2.
		for( int i = 0; i < num; i++) {
			float minIndex = i * step;
			float maxIndex = (i+1) * step;
			
			if(fSlider >= minIndex && (fSlider < maxIndex || i == num - 1)) {
				newOption = i;
			}
		}
		
		// Only swaps the prefab when the band changes.
		if( newOption != info.currentOption ) {
			PlayerInterface.instance.currentActor.gameModel.setCustomizationPrefab(indexCustomization, newOption);
		}
	}
}
