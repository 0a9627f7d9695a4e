using UnityEngine;

//Used to keep track of a time based action (e.g. make AI attack every X seconds)
public class ActionTimer {
	private GameActor actor; //attach actions to this actor
	public float timeNextAction; //retrieve time of next action
	public float timeLastReset;
	public float interval;
	public ActionTimer(GameActor actor, float interval) {
		this.actor = actor;
		// A zero timeNextAction makes the timer ready at once until the first reset.
		this.timeNextAction = 0;
		this.interval = interval; //time in seconds between actions (e.g. time in seconds between enemy attacks)
	}
	
	public Actor getActor() {
		return this.actor;
	}
	
	/// <summary>
	/// Sets the next action at one interval from now. With interval 2 at time 10, isReady turns
	/// true at 12.
	/// </summary>
	public void reset() {
		this.timeNextAction = Time.time + interval;
		this.timeLastReset = Time.time;
	}
	
	public void resetWithInterval(float interval) {
		this.interval = interval;
		this.reset();
	}
	
	public void addDelay(float delay) {
		this.timeNextAction += delay;
	}
	
	/// <summary>
	/// Only ever pushes the next action later, never earlier.
	/// </summary>
	public void setMinDelayFromNow(float delay) {
		if(this.timeNextAction < Time.time + delay) {
			this.timeNextAction = Time.time + delay;
		}
	}
	
	public bool isReady() {
		if(Time.time >= this.timeNextAction) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Never negative. Returns 0 once ready.
	/// </summary>
	public float getTimeTilNextAction() {
		if(this.timeNextAction - Time.time > 0) {
			return this.timeNextAction - Time.time;
		}
		return 0;
	}
	
	/// <summary>
	/// Strictly greater, so exactly at timeLastReset + f this is still false.
	/// </summary>
	public bool hasTimeElapsedSinceReset(float f) {
		if(Time.time > (this.timeLastReset + f)) {
			return true;
		}
		return false;
	}

}
