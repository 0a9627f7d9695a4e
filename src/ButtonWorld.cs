using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so it has no behaviour.
/// </summary>
public class ButtonWorld : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
