/*
 * Stores head and beard selection indices, both starting at zero; Start does nothing.
 */
using UnityEngine;

public class CustomizeModel : MonoBehaviour {
	public int indexCustomHead = 0;
	public int indexCustomBeard = 0;
	
	void Start () {
	}
}
