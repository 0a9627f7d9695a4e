/*
 * Steps one customization slot of the current actor's model to its next or previous prefab option,
 * wrapping at both ends. When allowEmptyOption is set, the wrap passes through -1.
 */
using UnityEngine;

public class CycleCustomizationPrefab : SimpleEventHandler {
		
	public int indexCustomization;
	public bool allowEmptyOption;
	
	public bool cycleForward = true;
	
	// *** SimpleEventHandler methods
	public CycleCustomizationPrefab () {
		
	}
	
	public override void onEvent( SimpleGUIElement elem ) { 
		
		if( cycleForward == true) {
			next();
		}
		else { 
			prev();
		}
	}
	
	protected int getMinIndex() {
		if( allowEmptyOption == true ) { 
			return -1; // -1 means don't show anything because the option can be empty
		}
		
		return 0;	
	} 
	
	protected void next () {
		// Slot indices past the list end are ignored.
		if( indexCustomization >= PlayerInterface.instance.currentActor.gameModel.listPrefabCustomize.Count) {
			return;	
		}
		
		GameModelPrefabCustomization info = PlayerInterface.instance.currentActor.gameModel.listPrefabCustomize[indexCustomization];	
		
		// Example: 3 prefabs with empty allowed: option 2 wraps to -1.
		int newOption = info.currentOption + 1;
		if( newOption >= info.prefabNames.Length ) { 
			newOption = getMinIndex();
		}
		
		PlayerInterface.instance.currentActor.gameModel.setCustomizationPrefab(indexCustomization, newOption);
	}
	
	protected void prev () {
		if( indexCustomization >= PlayerInterface.instance.currentActor.gameModel.listPrefabCustomize.Count) {
			return;
		}
		
		GameModelPrefabCustomization info = PlayerInterface.instance.currentActor.gameModel.listPrefabCustomize[indexCustomization];	

		// Example: 3 prefabs, from -1 (or from 0 without empty) this wraps to 2.
		int newOption = info.currentOption - 1;
		if( newOption < getMinIndex() ) { 
			newOption = info.prefabNames.Length - 1;
		}
		
		PlayerInterface.instance.currentActor.gameModel.setCustomizationPrefab(indexCustomization, newOption);
	}
}
