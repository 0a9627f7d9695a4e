using UnityEngine;

/// <summary>
/// Leaves the camera where it is, detached from tCamControl, for cut scenes and menus that place
/// and animate it themselves.
/// </summary>
public class CameraModeFree : CameraMode
{
	protected Vector3 lastShakeOffset;
	
	public CameraModeFree (Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}
	
	public override void onEnter()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
		tCam.parent = null;
		lastShakeOffset = Vector3.zero;
	}
	
	public override void update()
	{
		// Only the change of the shake offset is applied, so the camera stays where it was placed.
		Vector3 offset = CameraShakeHandler.instance.getShakeOffset();
		tCam.position += offset - lastShakeOffset;
		lastShakeOffset = offset;
	}
}
