/*
 * Keeps a list of layer numbers and lazily rebuilds a bitmask from it; the mask is refreshed only
 * after clear or addLayer flags a change.
 */
using System.Collections.Generic;

public class LayerList {
	public List<int> listLayers = new List<int>();
	protected int myMask;
	protected bool listChanged;

	
	public int layerMask {
		get {
			if( listChanged ) {
				listChanged = false;
				myMask = 0;
				foreach( int layer in listLayers ) {
					// Layers 0 and 8 give 1 | 256 = 257; the & 31 keeps the shift within 0–31.
					myMask = myMask | (1 << (layer & 31));
				}
			}
			return myMask;
		}
	}
	
	public void clear() {
		listLayers.Clear();
		listChanged = true;
	}
	
	public void addLayer( int layer ) {
		if( !listLayers.Contains( layer ) ) {
			listLayers.Add( layer );
			listChanged = true;
		}
	}
	
	public bool containsLayer( int n ) {
		return listLayers.Contains( n );
	}
}
