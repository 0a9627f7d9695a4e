using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the game loop of the registered GameBehaviours: init passes, interval updates, per-frame
/// updates, game clock ticks, save and load notices, and the game pause.
/// </summary>
public class GameMgr : MonoBehaviour
{
	public static GameMgr instance;

	// device generations; older devices get less detail
	public static int DEVICE_GEN2 = 2;
	public static int DEVICE_GEN5 = 5;
	public static int DEVICE_GEN = DEVICE_GEN5;		// generation of the device running the game

	public float secondsPerTick = 1f;		// game time between two ticks of the game clock

	protected class GameBehaviourEntry
	{
		public GameBehaviour gb;
		public float interval;			// seconds between onUpdate calls, 0 = every frame
		public float timeNextUpdate;
		public bool ready;				// a frame has passed since registration, so Start has run
		public bool initialized;		// all init levels done
	}

	// kept static: behaviours register in Awake, which may run before this manager exists
	protected static List<GameBehaviourEntry> listEntries = new List<GameBehaviourEntry>();
	protected static bool runUpdate;

	protected bool paused;
	protected float timeScaleBeforePause = 1f;
	protected float timeNextTick;

	protected virtual void Awake()
	{
		instance = this;
	}

	public static void registerGameBehaviour(GameBehaviour gb)
	{
		registerGameBehaviour(gb, 0f);
	}

	/// <summary>
	/// A behaviour registered again keeps its place and only takes the new interval.
	/// </summary>
	public static void registerGameBehaviour(GameBehaviour gb, float interval)
	{
		GameBehaviourEntry entry = findEntry(gb);
		if (entry == null) {
			entry = new GameBehaviourEntry();
			entry.gb = gb;
			listEntries.Add(entry);
		}
		entry.interval = interval;
	}

	public static void unregisterGameBehaviour(GameBehaviour gb)
	{
		GameBehaviourEntry entry = findEntry(gb);
		if (entry != null) {
			listEntries.Remove(entry);
		}
	}

	/// <summary>
	/// Off while menus and the loader run; nothing is initialized or updated until it is on.
	/// </summary>
	public static void setRunUpdate(bool run)
	{
		runUpdate = run;
	}

	protected static GameBehaviourEntry findEntry(GameBehaviour gb)
	{
		for (int i = 0; i < listEntries.Count; i++) {
			if ((object)listEntries[i].gb == (object)gb) {
				return listEntries[i];
			}
		}
		return null;
	}

	// destroyed behaviours are dropped here, whether they unregistered or not
	protected static void removeDestroyed()
	{
		listEntries.RemoveAll(e => e.gb == null);
	}

	protected static bool isActive(GameBehaviour gb)
	{
		return gb.enabled && gb.gameObject.activeInHierarchy;
	}

	public bool isGamePaused()
	{
		return paused;
	}

	/// <summary>
	/// Stops game time; the GUI keeps running on real time.
	/// </summary>
	public void pauseGame()
	{
		if (paused) {
			return;
		}
		paused = true;
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0f;
	}

	public void unpauseGame()
	{
		if (!paused) {
			return;
		}
		paused = false;
		Time.timeScale = timeScaleBeforePause;
	}

	public void notifySaveGame()
	{
		removeDestroyed();
		foreach (GameBehaviourEntry entry in listEntries.ToArray()) {
			if (entry.gb != null) {
				try {
					entry.gb.onGameSave();
				}
				catch (System.Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}

	public void notifyLoadGame()
	{
		removeDestroyed();
		foreach (GameBehaviourEntry entry in listEntries.ToArray()) {
			if (entry.gb != null) {
				try {
					entry.gb.onGameLoad();
				}
				catch (System.Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}

	/// <summary>
	/// Every initialized behaviour gets onGameTick, e.g. after the game clock moved.
	/// </summary>
	protected void notifyGameTick()
	{
		foreach (GameBehaviourEntry entry in listEntries.ToArray()) {
			if (entry.initialized && entry.gb != null && isActive(entry.gb)) {
				try {
					entry.gb.onGameTick();
				}
				catch (System.Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}

	// one tick of the game clock; the game's manager keeps the clock
	protected virtual void advanceClock()
	{
	}

	/// <summary>
	/// Behaviours that have been registered for a frame get each init level in order, all of them
	/// for one level before the next level starts.
	/// </summary>
	protected void initNewBehaviours()
	{
		List<GameBehaviourEntry> listNew = null;
		foreach (GameBehaviourEntry entry in listEntries) {
			if (entry.ready && !entry.initialized) {
				if (listNew == null) {
					listNew = new List<GameBehaviourEntry>();
				}
				listNew.Add(entry);
			}
		}
		if (listNew == null) {
			return;
		}
		foreach (GameBehaviourEntry entry in listNew) {
			entry.initialized = true;
			entry.timeNextUpdate = Time.time;
		}
		foreach (GameBehaviour.InitLevel level in System.Enum.GetValues(typeof(GameBehaviour.InitLevel))) {
			foreach (GameBehaviourEntry entry in listNew) {
				if (entry.gb != null) {
					try {
						entry.gb.onGameInit(level);
					}
					catch (System.Exception e) {
						Debug.LogException(e);
					}
				}
			}
		}
	}

	protected virtual void Update()
	{
		removeDestroyed();

		if (runUpdate) {
			initNewBehaviours();

			if (!paused && Time.time >= timeNextTick) {
				timeNextTick = Time.time + secondsPerTick;
				advanceClock();
				notifyGameTick();
			}

			foreach (GameBehaviourEntry entry in listEntries.ToArray()) {
				if (!entry.initialized || entry.gb == null || !isActive(entry.gb)) {
					continue;
				}
				try {
					// onFrame also runs while paused; its users check the pause themselves
					if (entry.gb.updateFrame) {
						entry.gb.onFrame();
					}
					if (!paused && entry.gb != null && Time.time >= entry.timeNextUpdate) {
						entry.timeNextUpdate = Time.time + entry.interval;
						entry.gb.onUpdate();
					}
				}
				catch (System.Exception e) {
					// one failing behaviour does not stop the others, as with engine callbacks
					Debug.LogException(e);
				}
			}
		}

		foreach (GameBehaviourEntry entry in listEntries) {
			entry.ready = true;
		}
	}
}
