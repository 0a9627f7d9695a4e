using UnityEngine;

/// <summary>
/// Attach this class to any model you'd like with eyes you'd like to be blinking.
/// </summary>
public class ModelEyes : MonoBehaviour
{
	/// <summary>
	/// Holds the eyes object for this model; left empty, nothing is linked.
	/// </summary>
	public GameObject objEyes;
}
