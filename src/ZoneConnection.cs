using UnityEngine;

/// <summary>
/// A way into another zone (a road out, a cave mouth). Activating it, or walking into it when
/// travelOnEnter is set, travels to its LocationDef; it is labelled on the local map by its name.
/// </summary>
public class ZoneConnection : MonoBehaviour
{
	public string locationId;
	public bool showOnLocalMap = true;
	public bool travelOnEnter;
	public float fadeTime = 1f;

	public void onActivate()
	{
		travel();
	}

	void OnTriggerEnter(Collider other)
	{
		if (!travelOnEnter || GameMgr.instance == null) {
			return;
		}
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) {
			return;
		}
		travel();
	}

	public void travel()
	{
		if (!Util.isValid(locationId)) {
			return;
		}
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}
		LocationDef locDef = LocationDefMgr.getLocationDef(locationId);
		if (locDef == null) {
			Debug.LogError("ZoneConnection " + gameObject.name + ": no location " + locationId);
			return;
		}
		MyGameMgr.getInstance().travelToLocation(locDef, fadeTime);
	}
}
