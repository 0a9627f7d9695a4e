/*
 * Drives every registered MeshModifier from one slider, mapping the slider to a signed scale and
 * rebuilding each mesh on change or show.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnMeshModSlider : SimpleEventHandler {
		
	protected List<MeshModifier> listMeshModifier = new List<MeshModifier>();
	
	// *** SimpleEventHandler methods
	public BtnMeshModSlider () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		updateMeshModifier(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem) { 
		updateMeshModifier(elem.elemFloat);
	}
	
	public void addMeshModifier(MeshModifier mm) { 
		// Duplicates are ignored, so each modifier is recalculated once per update.
		if(listMeshModifier.Contains(mm) == false) { 
			listMeshModifier.Add(mm);	
		}
	}
	
	public void updateMeshModifier (float fSlider) {
		
		// Example: 0 gives -1, 0.5 gives 0, 1 gives 1.
		float scale = (fSlider*2) -1; // convert from (0,1) to (-1,1)
		
		foreach( MeshModifier mm in listMeshModifier) {
			mm.currentMod = scale;
			mm.recalcMesh();
		}
		
	}
}
