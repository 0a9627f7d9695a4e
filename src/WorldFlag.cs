/*
 * Trigger for the player actor that logs up to two entry messages and sets an achievement flag.
 * When a quest is required, the messages carry the quest icon and appear only if that quest has
 * started. Otherwise msgNoQuest is logged instead.
 */
using UnityEngine;

public class WorldFlag : MonoBehaviour {

	public string reqQuest;
	public string msgEnter;
	public string msgEnter2;
	public string gameFlag;
	public string msgNoQuest;

	/// <summary>
	/// Starts at -999 so the first entry always passes the 30-second cooldown.
	/// </summary>
	protected float timeLastEntered = -999f;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) {
			return;
		}
		// For example, after an entry at 100 s, entries before 130 s are ignored, and so is the
		// flag.
		if (Time.time - timeLastEntered < 30f) {
			return;	// Do not re-enter
		}
		timeLastEntered = Time.time;

		if (Util.isValid (reqQuest)) {
			if (PlayerDataMgr.instance.questMgr.isStarted (reqQuest) == false) {
				if (Util.isValid (msgNoQuest)) {
					GameEventLog.instance.onGameEvent (msgNoQuest, 8f);
				}
			} else {
				if (Util.isValid (msgEnter)) {
					GameEventLog.instance.onGameEvent (msgEnter, MyGameMgr.getInstance ().iconTexQuest, 8f);
				}
				if (Util.isValid (msgEnter2)) {
					GameEventLog.instance.onGameEvent (msgEnter2, MyGameMgr.getInstance ().iconTexQuest, 8f);
				}
			}
		} else {
			if (Util.isValid (msgEnter)) {
				GameEventLog.instance.onGameEvent (msgEnter, 8f);
			}
			if (Util.isValid (msgEnter2)) {
				GameEventLog.instance.onGameEvent (msgEnter2, 8f);
			}
		}
		// The flag is set whether or not the quest requirement passed.
		if (Util.isValid (gameFlag)) {
			if (PlayerDataMgr.instance.achievementMgr.verifyAchievement (gameFlag) == false) {
				PlayerDataMgr.instance.achievementMgr.ensureAchievement (gameFlag);
			}
		}

	}
}
