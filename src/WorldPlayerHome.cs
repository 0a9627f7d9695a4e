/*
 * On activation, if a KeyLock on the same object reports locked, logs msg1 and msg2 when they are
 * set. Otherwise nothing happens.
 */
using UnityEngine;

public class WorldPlayerHome : MonoBehaviour {

	public string msg1;
	public string msg2;

	protected KeyLock keyLock;

	// Use this for initialization
	void Start () {
		keyLock = gameObject.GetComponent<KeyLock> ();
	}
	
	public void onActivate () {
		if (keyLock != null && keyLock.isLocked ()) {
			if (Util.isValid (msg1)) {
				GameEventLog.instance.onGameEvent (msg1);
			}
			if (Util.isValid (msg2)) {
				GameEventLog.instance.onGameEvent (msg2);
			}
		}
	}
}
