using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Owns the main camera and one CameraMode handler per Mode. Exactly one handler is current and
/// gets onEnter and onLeave on switches.
/// </summary>
public class CameraMgr
{
	public static CameraMgr instance;
	
	public static float CAM_NEAR_FIRST = 0.15f;
	public static float CAM_NEAR_DEFAULT = 0.3f;
	public static float MAX_CAMERA_SHAKE_DISTANCE = 30f;
	
	public enum Mode
	{
		None, First, Third, ThirdClose, Overview, Customize, Free, Dialog, DialogThird, Ride, Sail
	}
	
	protected Mode myCamModeId;
	protected CameraMode currentCamMode;
	
	public Camera camMain;
	public Transform tCamMain;
	protected Dictionary<Mode, CameraMode> dictMode = new Dictionary<Mode, CameraMode>();
	public CameraMgr(Camera cam)
	{
		instance = this;
		camMain = cam;
		tCamMain = camMain.transform;
		// None is registered and entered first, so a current handler exists before any switch. The
		// scene must contain CamControl, or the lookup below throws after None is active.
		dictMode.Add(Mode.None, new CameraMode(cam));
		currentCamMode = dictMode[Mode.None];
		currentCamMode.onEnter();
		
		Transform tCamControl = GameObject.Find("CamControl").transform;
		
		dictMode.Add(Mode.First, new CameraModeFirst(cam, tCamControl));
		dictMode.Add(Mode.Third, new CameraModeThird(cam, tCamControl));
		// Third and ThirdClose get separate instances of the same class, so they keep separate
		// state.
		dictMode.Add(Mode.ThirdClose, new CameraModeThird(cam, tCamControl));
		dictMode.Add(Mode.Free, new CameraModeFree(cam, tCamControl));
		dictMode.Add(Mode.Customize, new CameraModeCustomize(cam, tCamControl));
		dictMode.Add(Mode.Dialog, new CameraModeDialog(cam, tCamControl));
		dictMode.Add(Mode.DialogThird, new CameraModeDialogThird(cam, tCamControl));
		dictMode.Add(Mode.Overview, new CameraModeOverview(cam, tCamControl));
		dictMode.Add(Mode.Ride, new CameraModeRide(cam, tCamControl));
		dictMode.Add(Mode.Sail, new CameraModeSail(cam, tCamControl));
	}
	
	/// <summary>
	/// Sets the camera mode handler. The camera mode handler defines the positioning
	/// and basic movement of the main camera.
	/// </summary>
	/// <param name="modeId">
	/// A <see cref="Mode"/>
	/// identifying the camera mode.
	/// </param>
	/// <param name="camMode">
	/// A <see cref="CameraMode"/>
	/// </param>
	public void setCameraModeHandler(Mode modeId, CameraMode camMode)
	{
		// Adds or replaces the handler. If modeId is current, currentCamMode still points at the
		// old handler until the mode changes.
		dictMode[modeId] = camMode;
	}
	
	/// <summary>
	/// This removes an existing CameraMode from the list of available camera modes. Altough this
	/// method can be used to remove any camera mode (even those deployed by default) you should
	/// be carefull not to break the default camera functionality (unless you know what you are doing).
	/// </summary>
	/// <param name="modeId">
	/// A <see cref="Mode"/>
	/// </param>
	public void removeCameraModeHandler(Mode modeId)
	{
		// Removing the current mode does not leave it. Switching to a removed mode later throws
		// KeyNotFoundException.
		dictMode.Remove(modeId);
	}
	
	/// <summary>
	/// Retrieves a camera mode from the list of available camera modes. This can also be used
	/// to retrieve any of the default camera modes and possibly to (carefully) do some
	/// changes on any of them. This is a rather advanced technique and should be treated with a maximum
	/// of caution to not break the default camera modes.
	/// </summary>
	/// <param name="modeId">
	/// A <see cref="Mode"/>
	/// </param>
	/// <returns>
	/// A <see cref="CameraMode"/>
	/// </returns>
	public CameraMode getCameraModeHandler(Mode modeId)
	{
		if (dictMode.ContainsKey(modeId)) {
			return dictMode[modeId];
		}
		return null;
	}
	
	/// <summary>
	/// Sets/Gets the id of the current camera mode.
	/// </summary>
	/// <returns>
	/// A <see cref="Mode"/>
	/// </returns>
	public Mode cameraModeId
	{
		set
		{
			// Setting the current id again does nothing, so onEnter is not repeated.
			if (value != myCamModeId) {
				currentCamMode.onLeave();
				myCamModeId = value;
				// An unregistered id throws here, after onLeave has run and myCamModeId has
				// already changed.
				currentCamMode = dictMode[myCamModeId];
				currentCamMode.onEnter();
			}
		}
		
		get
		{
			return myCamModeId;
		}
	}

	/// <summary>
	/// Gets the current camera mode.
	/// </summary>
	/// <returns>
	/// A <see cref="CameraMode"/>
	/// </returns>
	public CameraMode cameraMode
	{
		// The setter ignores its value; the mode changes only through cameraModeId.
		set
		{
		}
		
		get
		{
			return currentCamMode;
		}
	}
	
	/// <summary>
	/// Starts a camera shake.
	/// </summary>
	/// <param name="power">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="duration">
	/// A <see cref="System.Single"/>
	/// </param>
	public void shakeCamera(Vector3 sourcePos, float power, float duration)
	{
		// No shake happens for non-positive duration or power, or for a source more than
		// MAX_CAMERA_SHAKE_DISTANCE from the camera.
		if (duration<=0f) {
			return;
		}
		if (power<=0f) {
			return;
		}
		if (Vector3.Distance(sourcePos, instance.camMain.transform.position)>MAX_CAMERA_SHAKE_DISTANCE) {
			return;
		}
		currentCamMode.shakeCamera(sourcePos, power, duration);
	}
}
