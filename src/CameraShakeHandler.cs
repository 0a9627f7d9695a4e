using UnityEngine;

/// <summary>
/// Holds the current camera shake. Camera modes add getShakeOffset to the camera position each
/// update; the shake fades out over its duration and tells the current camera mode when it ends.
/// </summary>
public class CameraShakeHandler
{
	public static CameraShakeHandler instance = new CameraShakeHandler();

	/// <summary>
	/// Offset in units at power 1.
	/// </summary>
	public static float SHAKE_SCALE = 0.1f;

	protected float power;
	protected float duration;
	protected float timeStart;
	protected bool isShaking;

	public CameraShakeHandler()
	{
	}

	/// <summary>
	/// Starts a shake; a source farther from the camera shakes less, down to nothing at
	/// CameraMgr.MAX_CAMERA_SHAKE_DISTANCE. A weaker shake does not cut a stronger running one.
	/// </summary>
	public void shake(Vector3 sourcePos, float power, float duration)
	{
		float distanceFactor = 1f;
		if (CameraMgr.instance != null)
		{
			float d = Vector3.Distance(sourcePos, CameraMgr.instance.tCamMain.position);
			distanceFactor = 1f - Mathf.Clamp01(d / CameraMgr.MAX_CAMERA_SHAKE_DISTANCE);
		}
		float p = power * distanceFactor;
		if (isShaking && getCurrentPower() > p)
		{
			return;
		}
		this.power = p;
		this.duration = duration;
		timeStart = Time.time;
		isShaking = p > 0f && duration > 0f;
	}

	protected float getCurrentPower()
	{
		float t = (Time.time - timeStart) / duration;
		return power * (1f - Mathf.Clamp01(t));
	}

	/// <summary>
	/// The offset to add to the camera this frame: random within the fading power.
	/// </summary>
	public Vector3 getShakeOffset()
	{
		if (!isShaking)
		{
			return Vector3.zero;
		}
		if (Time.time - timeStart >= duration)
		{
			isShaking = false;
			if (CameraMgr.instance != null)
			{
				CameraMgr.instance.cameraMode.shakeCameraFinished();
			}
			return Vector3.zero;
		}
		return Random.insideUnitSphere * getCurrentPower() * SHAKE_SCALE;
	}
}
