/*
 * Puts an object in a sheathed mount pose: local position and Euler rotation come from the fields.
 * A uniform scale is set only when it is asked for.
 */
using UnityEngine;

public class MountInfoSheathed : MonoBehaviour
{
	public Vector3 mountOffset;

	public Vector3 mountAngles;

	public float scale = 1f;

	public void configure(GameObject obj)
	{
		configure(obj, false);
	}

	public void configure(GameObject obj, bool doScale)
	{
		obj.transform.localPosition = mountOffset;
		obj.transform.localRotation = Quaternion.Euler(mountAngles);
		if (doScale)
		{
			// A scale of 1.5 sets a local scale of (1.5, 1.5, 1.5).
			obj.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public static void configureIfExists(GameObject obj)
	{
		configureIfExists(obj, false);
	}

	public static void configureIfExists(GameObject obj, bool doScale)
	{
		// The component is searched for on obj and its children, but the pose is always applied to
		// obj itself.
		MountInfoSheathed component = obj.GetComponentInChildren<MountInfoSheathed>();
		if (component != null)
		{
			component.configure(obj, doScale);
		}
	}
}
