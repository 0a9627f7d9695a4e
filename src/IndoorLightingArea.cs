using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A trigger volume around an interior. While the player is inside any such area the world light
/// mode is INDOOR and the area's own lights are on; leaving the last one returns to OUTDOOR.
/// </summary>
public class IndoorLightingArea : MonoBehaviour
{
	protected static List<IndoorLightingArea> listAreasOccupied = new List<IndoorLightingArea>();

	public Light[] indoorLights;

	void Start()
	{
		setLightState(false);
	}

	void OnDisable()
	{
		if (listAreasOccupied.Remove(this)) {
			updateWorldLightMode();
		}
	}

	protected bool isPlayer(Collider other)
	{
		return GameMgr.instance != null && PlayerInterface.instance != null && PlayerInterface.instance.currentActor != null &&
			other.gameObject == PlayerInterface.instance.currentActor.gameObject;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!isPlayer(other)) {
			return;
		}
		if (!listAreasOccupied.Contains(this)) {
			listAreasOccupied.Add(this);
		}
		setLightState(true);
		updateWorldLightMode();
	}

	void OnTriggerExit(Collider other)
	{
		if (!isPlayer(other)) {
			return;
		}
		listAreasOccupied.Remove(this);
		setLightState(false);
		updateWorldLightMode();
	}

	public static bool isPlayerIndoors()
	{
		return listAreasOccupied.Count > 0;
	}

	protected static void updateWorldLightMode()
	{
		if (WorldLightMgr.instance == null) {
			return;
		}
		WorldLightMgr.instance.worldLightMode = isPlayerIndoors() ? WorldLightMgr.LightMode.INDOOR : WorldLightMgr.LightMode.OUTDOOR;
	}

	protected void setLightState(bool b)
	{
		if (indoorLights == null) {
			return;
		}
		for (int i = 0; i < indoorLights.Length; i++) {
			if (indoorLights[i] != null) {
				indoorLights[i].enabled = b;
			}
		}
	}
}
