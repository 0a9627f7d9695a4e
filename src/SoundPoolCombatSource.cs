/*
 * Plays combat voice clips for one kind of creature or character, named by poolId. Each event has
 * its own clip array, and one clip is picked at random from it. It is played from a pooled
 * AudioSource that SoundPoolMgr supplies, placed where the source object stands. On Start the
 * component registers itself with SoundPoolMgr, which keeps one per PoolId.
 */
using UnityEngine;

public class SoundPoolCombatSource : MonoBehaviour {
	public enum PoolId {
		HUMANMALE,
		ELFMALE,
		TROLLMALE,
		HUMANFEMALE,
		ELFFEMALE,
		TROLLFEMALE,
		GOBLIN,
		WOLF,
		UNDEAD,
		BOAR,
		TROLL,
		GHOST,
		DEMON,
		GIANT,
		DINOSAUR,
		ORC,
		SPIDER,
		SNAKE,
		RAT,
		BEAR,
		CHICKEN,
		COW,
		SHEEP,
		BAT
	}
	
	public enum EventId {
		WANDER,
		ATTACK,
		ATTACK_SPECIAL,
		PAIN,
		DIE,
		TAUNT,
		ROAR,
		EXERT,
		/// <summary>
		/// Marks the end of the list and has no clip array; getClip returns null for it.
		/// </summary>
		LAST			// flag
	}
	
	public PoolId poolId;
	
	public AudioClip[] clipWander;
	public AudioClip[] clipAttack;
	public AudioClip[] clipAttackSpecial;
	public AudioClip[] clipPain;
	public AudioClip[] clipDie;
	public AudioClip[] clipTaunt;
	public AudioClip[] clipRoar;
	public AudioClip[] clipExert;
	
	public static EventId convertEventId(string s) {
		// Compares against each name from WANDER to LAST; any unmatched string falls back to
		// ATTACK, so "ROAR" maps to ROAR and "roar" maps to ATTACK.
		for (EventId eventId = EventId.WANDER; eventId <= EventId.LAST; eventId = (EventId) ((int) eventId + 1)) {
			if (s == eventId.ToString()) {
				return eventId;
			}
		}
		return EventId.ATTACK;
	}

	void Awake() {
	
	}

	void Start() {
		SoundPoolMgr.instance.registerCombatSource(poolId, this);
	}

	public void playPoolClip(GameObject objSource, EventId evt) {
		playPoolClip(objSource, evt, 0);
	}

	public void playPoolClip(GameObject objSource, EventId evt, float delay) {
		// A null clip plays nothing, whether from an empty array or an event with no array, and no
		// pooled object is taken.
		AudioClip clip = getClip(evt);
		if (clip != null) {
			GameObject obj = SoundPoolMgr.instance.getNextGameAudioObject();
			obj.transform.position = objSource.transform.position;
			obj.GetComponent<AudioSource>().clip = clip;
			// A delay of zero or less plays at once; a positive delay is passed to PlayDelayed in
			// seconds.
			if (delay > 0) {
				obj.GetComponent<AudioSource>().PlayDelayed(delay);
			}
			else {
				obj.GetComponent<AudioSource>().Play();
			}
		}
	}

	public AudioClip getClip(EventId evt) {
		if (evt == EventId.WANDER) {
			return getClip(clipWander);
		}
		else if (evt == EventId.ATTACK) {
			return getClip(clipAttack);
		}
		else if (evt == EventId.ATTACK_SPECIAL) {
			return getClip(clipAttackSpecial);
		}
		else if (evt == EventId.PAIN) {
			return getClip(clipPain);
		}
		else if (evt == EventId.DIE) {
			return getClip(clipDie);
		}
		else if (evt == EventId.TAUNT) {
			return getClip(clipTaunt);
		}
		else if (evt == EventId.ROAR) {
			return getClip(clipRoar);
		}
		else if (evt == EventId.EXERT) {
			return getClip(clipExert);
		}
		return null;
	}
	
	protected AudioClip getClip(AudioClip[] clipArray) {
		// An empty array yields null; otherwise the integer form of Random.Range excludes its
		// upper bound, so a 3-clip array picks index 0, 1 or 2.
		if (clipArray.Length < 1) {
			return null;
		}
		return clipArray[Random.Range(0, clipArray.Length)];
	}

	public static string getPoolPrefabName(PoolId poolId) {
		// Builds the Resources path from the enum name, for example RESOURCE_BASE followed by
		// CombatSourceWOLF.
		return SoundPoolMgr.RESOURCE_BASE + "CombatSource" + poolId.ToString();
	}
}
