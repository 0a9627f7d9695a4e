/*
 * At start, scales the stored per-vertex colors by preMultiply in place and assigns them as this
 * object's mesh vertex colors.
 */
using UnityEngine;

/// <summary>
/// lightmapColors should hold one color per mesh vertex.
/// </summary>
public class LMVertexColors : MonoBehaviour {
	public Color[] lightmapColors;
	public float preMultiply = 1.0f;
	
	void Start () {
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		
		if( preMultiply != 1.0f ) {
			for( int i=0; i<lightmapColors.Length; i++ ) {
				lightmapColors[i] *= preMultiply;
			}
		}
		meshFilter.mesh.colors = lightmapColors;
	}
}
