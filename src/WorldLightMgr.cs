/*
 * Holds a global outdoor or indoor light mode. Assigning a different mode runs updateLighting,
 * which applies fog and the camera rendering path and then notifies every registered listener.
 * Static helpers set or clear one layer bit in a light's culling mask.
 */
using UnityEngine;
using System.Collections.Generic;

public interface WorldLightListener {
	void notifyLightMode(WorldLightMgr.LightMode lightMode);
}

public class WorldLightMgr : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one used.
	/// </summary>
	public static WorldLightMgr instance;

	public enum LightMode {
		OUTDOOR,
		INDOOR
	}

	protected LightMode m_LightMode = LightMode.OUTDOOR;
	/// <summary>
	/// addListener ignores duplicates, so each listener is notified once per update.
	/// </summary>
	protected List<WorldLightListener> listeners = new List<WorldLightListener> ();
	protected List<IndoorLightingArea> indoorAreas = new List<IndoorLightingArea>();

	public LightMode worldLightMode {
		get {
			return m_LightMode;
		}
		set {
			// Assigning the current mode does nothing. Call updateLighting directly to reapply the
			// settings.
			if (m_LightMode != value) {
				m_LightMode = value;
				onLightModeChange();
			}
		}
	}


	void Awake() {
		instance = this;

	}

	// Use this for initialization
	void Start () {
	}

	public void addListener(WorldLightListener listener) {
		if (!listeners.Contains (listener)) {
			listeners.Add (listener);
		}
	}

	public void removeListener(WorldLightListener listener) {
		listeners.Remove (listener);
	}

	protected void onLightModeChange() {

		updateLighting ();
	}

	public void updateLighting() {
		if (m_LightMode == LightMode.OUTDOOR) {
			MyGameMgr.getInstance().applyDefaultFog();
			CameraMgr.instance.camMain.renderingPath = RenderingPath.Forward;
		} else if (m_LightMode == LightMode.INDOOR) {
			if (GameMgr.DEVICE_GEN >= GameMgr.DEVICE_GEN5) {
				CameraMgr.instance.camMain.renderingPath = RenderingPath.Forward;
			} else {
				CameraMgr.instance.camMain.renderingPath = RenderingPath.Forward;
			}
		}

		foreach (WorldLightListener listener in listeners) {
			listener.notifyLightMode(worldLightMode);
		}
	}

	protected void setLightState(Light[] lights, bool b) {
		for (int i = 0; i < lights.Length; ++i) {
			if (lights [i] != null) {
				lights [i].enabled = b;
			}
		}
	}

	public static void unCullLayer(Light light, int layer)
	{
		// Masking with 0x1F keeps the shift within 0 to 31. For example, layer 8 sets bit value
		// 256.
		light.cullingMask |= (1 << (layer & 0x1F));
	}
	public static void cullLayer(Light light, int layer)
	{
		// Flips the bit only when it is set, so clearing a layer that is already clear leaves the
		// mask unchanged.
		if ((light.cullingMask & (1 << layer)) != 0) {
			light.cullingMask ^= (1 << (layer & 0x1F));
		}
	}
}
