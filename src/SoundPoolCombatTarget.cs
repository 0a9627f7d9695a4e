/*
 * Holds the impact sounds for one kind of target surface, hit and block. Clips are picked and
 * played through SoundPoolMgr's pooled audio objects in the same way as SoundPoolCombatSource. On
 * Start the component registers itself as the pool for its PoolId.
 */
using UnityEngine;

public class SoundPoolCombatTarget : MonoBehaviour {
	public enum PoolId {
		ARMORED,
		FLESH,
		SCALED
	}
	
	public enum EventId {
		HIT,
		BLOCK
	}
	
	public PoolId poolId;
	
	public AudioClip[] clipHit;
	public AudioClip[] clipBlock;
	
	void Awake() {
	
	}

	void Start() {
		SoundPoolMgr.instance.registerCombatTarget(poolId, this);
	}

	public AudioClip getClip(EventId evt) {
		if (evt == EventId.HIT) {
			return getClip(clipHit);
		}
		else if (evt == EventId.BLOCK) {
			return getClip(clipBlock);
		}
		return null;
	}

	public void playPoolClip(GameObject objSource, EventId evt) {
		playPoolClip(objSource, evt, 0);
	}

	public void playPoolClip(GameObject objSource, EventId evt, float delay) {
		AudioClip clip = getClip(evt);
		// Nothing is played when the chosen array is empty; a positive delay uses PlayDelayed
		// instead of Play.
		if (clip != null) {
			GameObject obj = SoundPoolMgr.instance.getNextGameAudioObject();
			obj.transform.position = objSource.transform.position;
			obj.GetComponent<AudioSource>().clip = clip;
			if (delay > 0) {
				obj.GetComponent<AudioSource>().PlayDelayed(delay);
			}
			else {
				obj.GetComponent<AudioSource>().Play();
			}
		}
	}

	protected AudioClip getClip(AudioClip[] clipArray) {
		if (clipArray.Length < 1) {
			return null;
		}
		// The integer Random.Range excludes its upper bound, so every clip in the array can be
		// picked and the index stays in range.
		return clipArray[Random.Range(0, clipArray.Length)];
	}
	
	public static string getPoolPrefabName(PoolId poolId) {
		return SoundPoolMgr.RESOURCE_BASE + "CombatTarget" + poolId.ToString();
	}

}
