/*
 * When the player actor enters this trigger, it grants the location achievement the first time and
 * logs a discovery message. The message uses the location def's text, or the raw id when no def
 * exists. msgEnter is logged on every entry.
 */
using UnityEngine;

public class WorldLocation : MonoBehaviour {

	public string msgEnter;

	public string locationId;

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter(Collider other) {
		// Without a GameMgr the trigger does nothing at all.
		if (GameMgr.instance == null) {
			return;
		}
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) {
			return;
		}
		if (Util.isValid (locationId)) {
			// Check for and award achievement if not already awarded
			if (!PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationId))) {
				PlayerDataMgr.instance.achievementMgr.ensureAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationId));
				if (LocationDefMgr.getLocationDef (locationId) != null) {
					GameEventLog.instance.onGameEvent ("Discovered Location:\n" + LocationDefMgr.getLocationDef (locationId).getText ());
				} else {
					GameEventLog.instance.onGameEvent ("Discovered Location:\n" + locationId);
				}
			}
		}

		if (Util.isValid (msgEnter)) {
			GameEventLog.instance.onGameEvent (msgEnter);
		}
	}
}
