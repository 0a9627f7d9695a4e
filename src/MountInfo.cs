/*
 * Holds mount offsets, angles and scales for third-person and first-person views.
 * configureIfExists looks for a MountInfo on the object itself and, if one is found, passes the
 * object and the scale flag to configure. The one-argument overloads pass false.
 */
using UnityEngine;

public class MountInfo : MonoBehaviour
{
	public Vector3 mountOffset;

	public Vector3 mountAngles;

	public bool enableFirstPerson;

	public Vector3 mountOffsetFirst;

	public Vector3 mountAnglesFirst;

	public float scale = 1f;

	public float scaleFirstPerson = 1f;

	public void configure(GameObject obj)
	{
		configure(obj, false);
	}

	public void configure(GameObject obj, bool doScale)
	{
	}

	public static void configureIfExists(GameObject obj)
	{
		configureIfExists(obj, false);
	}

	public static void configureIfExists(GameObject obj, bool doScale)
	{
		MountInfo component = obj.GetComponent<MountInfo>();
		if (component != null)
		{
			component.configure(obj, doScale);
		}
	}
}
