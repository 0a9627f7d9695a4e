using UnityEngine;

/// <summary>
/// Base handler that does nothing on update, enter, leave or reset. Subclasses override only what
/// they need.
/// </summary>
public class CameraMode
{
	public Camera cam;
	public Transform tCam;
	public Transform tCamControl;
	
	public CameraMode (Camera cam)
	{
		this.cam = cam;
		tCam = cam.transform;
	}
	
	/// <summary>
	/// Called once per frame while this camera mode is active. Any workload regarding
	/// camera position and movement should be done in this update method.
	/// </summary>
	public virtual void update()
	{
		
	}
	
	/// <summary>
	/// Called when the active camera mode is switched to this camera mode.
	/// </summary>
	public virtual void onEnter()
	{
		
	}
	
	/// <summary>
	/// Called when the camera mode is left and switched to another mode.
	/// </summary>
	public virtual void onLeave()
	{
		
	}
	
	public virtual void shakeCamera(Vector3 sourcePos, float power, float duration)
	{
		// Subclasses that override this must call the shake handler themselves if they still want
		// the shake.
		CameraShakeHandler.instance.shake(sourcePos, power, duration);
	}
	
	public virtual void shakeCameraFinished()
	{
	}
	
	public virtual void onLanded(float landPower)
	{
		// Landing feedback is skipped while a cut scene runs.
		if (CutScene.cutSceneIsRunning) {
			return;
		}
		PlayerInterface.instance.currentActor.gameModel.onLanded();
	}
	
	public virtual void onReset()
	{
	}
}
