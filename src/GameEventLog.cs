using System.Collections.Generic;
using UnityEngine;

public class GameEventLogElement {
	public Transform t;		// transform
	public Vector3 posEnabled;		// position enabled
	public Vector3 posDisabled;		// position disabled
}

public class LoggableGameEvent {
	public int type;		// type of game event
	public string s;		// text of game event
	public float timeExpire;		// time expire
	public Texture tex;		// associated image
}

public class GameEventLog : GameBehaviour {

	public static GameEventLog instance;
	public static float defaultEventLogDuration = 5f;		// default duration elements last
	
	// members
	public SimpleGUIElement[] elemEvents;
	public Texture2D texEmpty;		// texture added to event if event has no image
	protected GameEventLogElement [] logElements;
	protected List<LoggableGameEvent> listEvents = new List<LoggableGameEvent>();	// list of current log entries
	
	private Vector2 pos = Vector2.zero;

	private void Awake() {
		instance = this;
		
		// register for events
		GameMgr.registerGameBehaviour(this, 0.1f);
		updateFrame = true;
	}

	public override void onGameInit(InitLevel initLevel) {
		if (initLevel == InitLevel.GLOBAL) {
			// Note: DO NOT disable GameObject when we're off, the object contains the frame count and also
			// calls our onFrame() 
		}
	}
	
	public override void onGameLoad() {
		clear();
	}
	
	// clear all event
	public void clear() {
		listEvents.Clear();
	}
	
	// add a simple game event
	public void onGameEvent(string s) {
		if (s == null) {
			Debug.LogWarning("onGameEvent: null");
			return;
		}
		
		LoggableGameEvent evt = new LoggableGameEvent();
		evt.s = s;		// text
		evt.timeExpire = Time.time + defaultEventLogDuration;
		
		listEvents.Add(evt);
		trimEvents();
	}
	
	// specify time string appears
	public void onGameEvent(string s, float duration) {
		if (s == null) {
			Debug.LogWarning("onGameEvent: null");
			return;
		}
		
		LoggableGameEvent evt = new LoggableGameEvent();
		evt.s = s;		// text
		evt.timeExpire = Time.time + duration;
		
		// ensure doesn't conflict with other events
		if (evt.timeExpire < getPreviousExpireTime() + 2f) {
			evt.timeExpire = getPreviousExpireTime() + 2f;			
		}
		
		listEvents.Add(evt);
		trimEvents();
	}
	
	// special image event
	public void onGameEvent(string s, Texture texImage) {
		onGameEvent(s, texImage, defaultEventLogDuration);
	}
	
	// requires time duration, if event already exist we'll stagger the durations to avoid conflict
	public void onGameEvent(string s, Texture texImage, float duration) {
		LoggableGameEvent evt = new LoggableGameEvent();
		evt.s = s;		// text
		evt.tex = texImage;		// texture
		evt.timeExpire = Time.time + duration;
		
		// ensure doesn't conflict with other events
		if (evt.timeExpire < getPreviousExpireTime() + 1f) {
			evt.timeExpire = getPreviousExpireTime() + 2f;			
		}
		
		listEvents.Add(evt);
		trimEvents();
	}
	
	// get the last time something will be added
	protected float getPreviousExpireTime() {
		if (listEvents.Count < 1) {
			return 0f;
		}
		return listEvents[listEvents.Count-1].timeExpire;
	}
	
	// trim oldest event if need be
	protected void trimEvents() {
		// The list never holds more events than there are display slots; the oldest are dropped
		// first.
		while (listEvents.Count > elemEvents.Length) {
			listEvents.RemoveAt(0);		// remove oldest event
		}
	}
	
	// static preicative for list -->
	private static bool EventExpired(LoggableGameEvent evt) {
		if (Time.time > evt.timeExpire) {
			return true;
		}
		return false;
	}
	
	// init
	protected void initLogEvents() {
		// create instance
		logElements = new GameEventLogElement[elemEvents.Length];
		for (int i = 0; i < logElements.Length; i++) {
			logElements[i] = new GameEventLogElement();
			logElements[i].t = elemEvents[i].getTransform();
			
			// calc positions
			logElements[i].posEnabled = elemEvents[i].getTransform().position;
			// Hidden slots sit further left the lower they are: slot 0 is 15 units off, slot 1 is
			// 18.
			logElements[i].posDisabled = elemEvents[i].getTransform().position + Vector3.right * (-12f+((i+1)*-3));	// animate in from left
			logElements[i].t.position = logElements[i].posDisabled;
		}
	}
	
	// runs every 1/10 second
	public override void onFrame() {
		// init
		if (logElements == null) {
			initLogEvents();
		}
	
		// remove any expired events
		listEvents.RemoveAll(EventExpired);
		
		// don't update ui if game is paused
		if (GameMgr.instance.isGamePaused()) {
			return;
		}

		// animate elements
		for (int i = 0; i < elemEvents.Length; i++) {
			if (i < listEvents.Count) {	// fill in event
				elemEvents[i].setLabelText(listEvents[i].s);
				
				// check if event has image
				if (listEvents[i].tex != null) {
					elemEvents[i].GetComponent<Renderer>().material.mainTexture = listEvents[i].tex;
				} else {
					elemEvents[i].GetComponent<Renderer>().material.mainTexture = texEmpty;
				}
				
				// re-show on mouse enter
				if (!elemEvents[i].isEnabled) {
					elemEvents[i].show(true);
				}
				
				// animate slide in
				logElements[i].t.position = Vector3.Lerp(logElements[i].t.position, logElements[i].posEnabled, Time.deltaTime*10f);
			} else {			// obsolete element
				// animate slide out
				logElements[i].t.position = Vector3.Lerp(logElements[i].t.position, logElements[i].posDisabled, Time.deltaTime*5f);
			}
		}
	}
}
