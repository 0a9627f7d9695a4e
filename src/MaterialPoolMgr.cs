/*
 * A scene singleton that caches materials loaded from Resources by path, so repeat requests share
 * one Material instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialPoolMgr : MonoBehaviour {
	public static MaterialPoolMgr instance;
	private Dictionary<string, Material> htPool = new Dictionary<string, Material>();
	public Material[] materialAlwaysLoaded;
	
	void Awake() {
		instance = this;
	}
	
	public void reset() {
		htPool.Clear();
	}
	
	public Material getMaterial( string path ) {
		Material mat = null;
		if( !htPool.TryGetValue( path, out mat ) ) {
			mat = Resources.Load( path ) as Material;
			// Failed loads are not cached, so each later call retries the load and returns null
			// again.
			if( mat == null ) {
				print( "******ERROR: failed to load material: " + path );
			}
			else {
				htPool.Add( path, mat );
			}
		}
		return mat;
	}
}
