/*
 * Serves as the single audio hub. It keeps a growing pool of persistent AudioSource objects for
 * one-shot sounds and a registry of combat source and target sound pools keyed by their PoolId.
 * The pools either register themselves on Start or are created from Resources prefabs on first
 * request. instance is set in Awake, so callers must not use it before that.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPoolMgr : MonoBehaviour {
	public static SoundPoolMgr instance;
	
	public static string RESOURCE_BASE = "soundPools/";
	
	protected GameObject objScratchAudio;
	protected Dictionary<SoundPoolCombatSource.PoolId, SoundPoolCombatSource> dictCombatSource =
		new Dictionary<SoundPoolCombatSource.PoolId, SoundPoolCombatSource>();
	protected Dictionary<SoundPoolCombatTarget.PoolId, SoundPoolCombatTarget> dictCombatTarget =
		new Dictionary<SoundPoolCombatTarget.PoolId, SoundPoolCombatTarget>();

	/// <summary>
	/// Starts with 10 objects and only grows; objects are reused once they stop playing.
	/// </summary>
	protected List<GameObject> listAudioSourcePool = new List<GameObject>();
	
	void Awake() {
		instance = this;
		
		// create sound source object pool
		for (int i = 0; i < 10; i++) {
			listAudioSourcePool.Add(createGameAudioObj());
		}
	}
	
	protected GameObject createGameAudioObj() {
		GameObject obj = new GameObject("_SoundPoolMgrSource");
		obj.AddComponent<AudioSource>();
		// Each pooled source is set up for one-shot use: no autoplay, no looping, and linear
		// falloff to silence at 50 units.
		obj.GetComponent<AudioSource>().playOnAwake = false;
		obj.GetComponent<AudioSource>().loop = false;
		obj.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear; 
		obj.GetComponent<AudioSource>().maxDistance = 50;
		obj.transform.parent = this.transform;
		// Parented under this manager and kept across scene loads, so pooled sources outlive the
		// scene that used them.
		DontDestroyOnLoad(obj);
		return obj;
	}
	
	public GameObject getNextGameAudioObject() {
		foreach (GameObject obj in listAudioSourcePool) {
			// Returns the first idle object in pool order; when all are busy a new one is created
			// and kept, so the pool grows to the highest number of sounds playing at once.
			if (!obj.GetComponent<AudioSource>().isPlaying) {
				return obj;
			}
		}
		
		// get new one
		GameObject newSourceObj = createGameAudioObj();
		listAudioSourcePool.Add(newSourceObj);
		return newSourceObj;
	}
	
	public void playClip(GameObject objSource, AudioClip clip) {
		if (clip == null) {
			return;
		}
		objScratchAudio = getNextGameAudioObject();
		objScratchAudio.GetComponent<AudioSource>().clip = clip;
		objScratchAudio.transform.position = objSource.transform.position;
		objScratchAudio.GetComponent<AudioSource>().Play();
	}

	public void registerCombatSource(SoundPoolCombatSource.PoolId srcPoolId, SoundPoolCombatSource srcPool) {
		// The first registration for a PoolId wins, and later ones are ignored; the kept pool is
		// reparented here and made persistent.
		if (!dictCombatSource.ContainsKey(srcPoolId)) {
			srcPool.gameObject.transform.parent = this.transform;
			DontDestroyOnLoad(srcPool.gameObject);
			dictCombatSource.Add(srcPoolId, srcPool);
		}
	}

	public SoundPoolCombatSource getSoundPoolCombatSource(SoundPoolCombatSource.PoolId srcPoolId) {
		SoundPoolCombatSource result = null;
		if (dictCombatSource.TryGetValue(srcPoolId, out result)) {
			return result;
		}
		
		GameObject prefab = Resources.Load(SoundPoolCombatSource.getPoolPrefabName(srcPoolId)) as GameObject;
		if (prefab == null) {
			Debug.LogError("Failed to load sound pool combat source prefab: " + srcPoolId.ToString());
		}
		// On a cache miss the prefab is instantiated, and the new component registers itself
		// through registerCombatSource, so later calls return the cached one.
		GameObject newObj = Instantiate(prefab) as GameObject;
		newObj.transform.parent = this.transform;
		result = newObj.GetComponent<SoundPoolCombatSource>();
		registerCombatSource(srcPoolId, result);
		print ("********created sound pool: " + newObj.name);
		return result;
	}

	public void registerCombatTarget(SoundPoolCombatTarget.PoolId targetPoolId, SoundPoolCombatTarget targetPool) {
		if (!dictCombatTarget.ContainsKey(targetPoolId)) {
			targetPool.gameObject.transform.parent = this.transform;
			DontDestroyOnLoad(targetPool.gameObject);
			dictCombatTarget.Add(targetPoolId, targetPool);
		}
	}

	public SoundPoolCombatTarget getSoundPoolCombatTarget(SoundPoolCombatTarget.PoolId targetPoolId) {
		SoundPoolCombatTarget result = null;
		if (dictCombatTarget.TryGetValue(targetPoolId, out result)) {
			return result;
		}
		
		// Loads and instantiates the target prefab; the new component registers itself on its own
		// Start, not here.
		GameObject newObj = Instantiate(Resources.Load(SoundPoolCombatTarget.getPoolPrefabName(targetPoolId)) as GameObject) as GameObject;
		result = newObj.GetComponent<SoundPoolCombatTarget>();

		return result;
	}
}
