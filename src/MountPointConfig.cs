using UnityEngine;

/// <summary>
/// The MountPointConfig is used with a creature. It allows the mount point to change mode, allowing the weapon to switch 
/// from wielded mode to sheathed on the back mode.
/// </summary>
public class MountPointConfig : MonoBehaviour
{
	/// <summary>
	/// The mode for this mount point. A mount point is either modes NORMAL (in front of) or BACK (sheathed on the back).
	/// </summary>
	public enum MountPointMode
	{
		NORMAL,	//Mounted in front of
		BACK	//On the back, sheathed
	}
	
	/// <summary>
	/// The main object mounted. The main creature model. If mounted in front of, the weapon is a child of this
	/// </summary>
	public Transform tNormal;

	/// <summary>
	/// The transform mounted on the back of the character. Should be located on the creature's back. The weapon will be a child 
	/// of this object if mounted on the back (sheathed).
	/// </summary>
	public Transform tBack;
	
	//The current mode of the mount point
	protected MountPointMode currentMode;
	//The original position of the mount point, with mode NORMAL
	protected Vector3 posOriginal;
	//The original rotation of the mount point, with mode NORMAL
	protected Quaternion rotOriginal;

	/// <summary>
	/// Setup initial values.
	/// </summary>
	void Awake()
	{
		// Captured once at startup, so the NORMAL mode always restores the pose this object had
		// under its first parent, whatever parent it has later.
		posOriginal = transform.localPosition;
		rotOriginal = transform.localRotation;
	}
	
	/// <summary>
	/// Changes the mount point to the given mode.
	/// </summary>
	/// <param name='mode'>
	/// Mode to change to.
	/// </param>
	public void setMode(MountPointMode mode)
	{
		currentMode = mode;
		if (currentMode == MountPointMode.NORMAL)
		{
			// Reparenting keeps the world pose, so the local position and rotation must be reset
			// after the parent changes, not before.
			transform.parent = tNormal;
			transform.localPosition = posOriginal;
                        transform.localRotation = rotOriginal;
		} 
		else if (currentMode == MountPointMode.BACK)
		{
			// On the back the mount point sits exactly on tBack, with zero offset and no rotation
			// of its own.
			transform.parent = tBack;
			transform.localPosition = Vector3.zero;
                        transform.localRotation = Quaternion.identity;

            // Runs only after reparenting and resetting, so any sheathed adjustment it makes is
            // applied on top of the tBack pose and is not overwritten.
            MountInfoSheathed.configureIfExists(gameObject);
		}
	}
	
	/// <summary>
	/// Configures all the mount points in the specified object's children to the given mode.
	/// </summary>
	/// <param name='obj'>
	/// The GameObject containing the mount point in it's hierarchy.
	/// </param>
	/// <param name='mode'>
	/// The mode to change to.
	/// </param>
	public static void configureMountPoints(GameObject obj, MountPointMode mode)
	{
		// Includes the object itself and active children only; an object with no mount points is
		// left unchanged.
		MountPointConfig[] mountPoints = obj.GetComponentsInChildren<MountPointConfig>();
		for (int i = 0; i < mountPoints.Length; i++)
		{
			mountPoints[i].setMode(mode);
		}
	}
}

/// <summary>
/// Used to store and serialize Mount Points.
/// </summary>
public class MountPointConfigInfo
{
	/// <summary>
	/// The position of the mount point.
	/// </summary>
	public Vector3 pos;
	
	/// <summary>
	/// The rotation of the mount point.
	/// </summary>
	public Quaternion rot;

    
}
