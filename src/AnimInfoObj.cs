/*
 * Holds the data behind animations: sounds and movement tied to a clip, timing per clip, groups
 * that pick a clip at random or in order, and chains that step through groups. AnimTrack follows
 * one playing config through its phases by comparing elapsed time with that config's times, so
 * updatePhase must be called every frame. Chains and groups keep a running index and the time of
 * the last pick, and getCloneInstance gives a copy whose index and timer start from zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class AnimSound {
	public SoundPoolCombatSource.EventId eventId = SoundPoolCombatSource.EventId.ATTACK;
	public float delay;
	public int percent;
	
	public AnimSound (SoundPoolCombatSource.EventId eventId, float delay) {
		this.eventId = eventId;
		this.delay = delay;
		this.percent = 100;
	}
}

public class AnimMove {
	public float speed;
	public float duration;
	public float dir;
	public float jumpPower;
	public float delay;
	
	public float timeStart;
	public float timeFinish;
	
	public AnimMove (float speed, float duration, float dir, float jumpPower, float delay) {
		this.speed = speed;
		this.duration = duration;
		this.dir = dir;
		this.jumpPower = jumpPower;
		this.delay = delay;
	}
	
	public override string ToString() {
		return "speed: " + speed + ", duration: " + duration + ", dir: " + dir + ", jumpPower: " + jumpPower + ", delay: " + delay;
	}
}

public class AnimTrack {
	public enum Phase {NONE, START, READY, RELEASE, FINISH};
	public Phase animPhase;
	public AnimConfig animConfig;
	public float timeStarted;
	protected float timeElapsed;
	
	public AnimTrack () {
	}
	
	public void init(AnimConfig animConfig) {
		this.animConfig = animConfig;
		this.animPhase = Phase.NONE;
		this.timeStarted = Time.time;
	}
	
	//You need to call this every frame while the animation is playing
	public void updatePhase() {
		// The phase moves at most one step per call. With readyTime 0 and releaseTime 0.3, the
		// first call sets START, the next sets READY, and RELEASE follows once 0.3 s have passed;
		// FINISH waits for finishTime.
		this.timeElapsed = Time.time - this.timeStarted;
		if(this.animPhase == Phase.NONE) {
			this.animPhase = Phase.START;
		} else if(this.animPhase == Phase.START) {
			if(this.timeElapsed >= animConfig.readyTime) {
				this.animPhase = Phase.READY;
			}
		} else if(this.animPhase == Phase.READY) {
			if(this.timeElapsed >= animConfig.releaseTime) {
				this.animPhase = Phase.RELEASE;
			}
		} else if(this.animPhase == Phase.RELEASE) {
			if(this.timeElapsed >= animConfig.finishTime) {
				this.animPhase = Phase.FINISH;
			}
		}
	}
	
	/// <summary>
	/// Only the phase is reset; timeStarted stays, so init must be called again to restart the
	/// timing.
	/// </summary>
	public void clear() {
		this.animPhase = Phase.NONE;
	}
}

public class AnimConfig {
	public string name;
	public float speed;
	public float readyTime;
	public float releaseTime;
	public float finishTime;
	public string resetAnim;
	public string tag;
	public float shakeDuration;
	public float shakePower;
	public int animLayer;
	public enum Direction {NONE, RIGHT, LEFT, UP, DOWN, FORWARD, BACK};
	public Direction dirHit = Direction.BACK; //hit direction done by weapon and projectile
	
	public AnimConfig (string name) {
		this.name = name;
		// finishTime stays 0 here until configure fills it in from the clip length.
		this.speed = 1f;
		this.readyTime = 0f;
		this.releaseTime = 0.3f;
	}
	
	public static Direction convertDirFromString(string s) {
		Direction retDir = Direction.NONE;
		// Steps through every Direction value and compares names case-sensitively: "LEFT" gives
		// LEFT, while "left" or an unknown string gives NONE.
		for(Direction dir = Direction.NONE; dir <= Direction.BACK; dir++) { //find matching Direction
			if(dir.ToString() == s) {
				retDir = dir;
				break;
			}
		}
		return retDir;
	}
	
	public override string ToString() {
		return name + " speed: " + speed + ", readyTime:" + readyTime + ", releaseTime: " + releaseTime + ", finishTime: " + finishTime;
	}
	
	//Refactored 0.8 -> Changed animation name -> animation AnimationState
	//Need to set up in the editor
	public void configure(Animation modelAnimation, int layer, WrapMode wrapMode) {
		if(modelAnimation == null) return;
		// A missing Animation or clip returns with nothing set, so finishTime stays 0.
		if(modelAnimation[this.name] == null) return;
		
		modelAnimation[this.name].speed = this.speed;
		modelAnimation[this.name].layer = layer;
		
		modelAnimation[this.name].wrapMode = wrapMode;
		
		//Auto generate finishTime to both optimize XMLParse and also to work with retargeted animations...
		if(finishTime == 0) {
			// Only runs while finishTime is 0, so a set value is kept. It takes the playback
			// length minus 0.3 s: a 1.5 s clip at speed 1.5 gives 1.0 − 0.3 = 0.7 s.
			finishTime = (modelAnimation[this.name].length/speed) - 0.3f;
		}
	}
}

public class AnimGroupChain {
	public string groupChainName;
	public List<AnimGroup> groups;
	int chainIndex;
	float chainResetTime;
	float lastChainTime;
	
	public AnimGroupChain (string groupChainName) {
		this.groupChainName = groupChainName;
		groups = new List<AnimGroup>();
		// By default a pause of more than 1 s between getNextAnim calls sends the chain back to
		// its first group.
		chainResetTime = 1f;
	}
	
	//sometimes you want a long chain reset time, in cases like Alert -> Shiften -> Shadowed -> then time reset 
	public void setChainResetTime(float t) {
		chainResetTime = t;
	}
	
	public void reset() {
		this.chainIndex = 0;
	}
	
	//returns a cloned instance to avoid issues with object references balooning out
	public AnimGroupChain getCloneInstance() {
		// The reset time is copied and each group is cloned, while the index and last time start
		// at zero, so the copy advances apart from its source.
		AnimGroupChain newGroup = new AnimGroupChain(this.groupChainName);
		newGroup.chainIndex = 0;
		newGroup.chainResetTime = this.chainResetTime;
		
		//don't copy this
		newGroup.chainIndex = 0;
		newGroup.lastChainTime = 0;
		
		foreach(AnimGroup animGroup in groups) {
			newGroup.groups.Add(animGroup.getCloneInstance());
		}
		
		return newGroup;
	}
	
	
	public AnimConfig getNextAnim() {
		// With reset time 1 s, picks at 2.0 and 2.5 continue the sequence, while a pick at 4.0
		// starts again at group 0. A time of zero or less never resets, and the index only wraps:
		// three groups go 0, 1, 2, 0.
		if(chainResetTime > 0) { //use chained animations
			if(Time.time - lastChainTime > chainResetTime) {
				chainIndex = 0;
			}
		} else { //no reset? Reset on every release
			
		}
		
		lastChainTime = Time.time;
		// Each group picks its own config; an empty groups list throws on this index.
		AnimConfig animConfig = this.groups[this.chainIndex].getNextAnim();
		
		chainIndex++;
		if(chainIndex >= this.groups.Count) {
			chainIndex = 0;
		}
		return animConfig;
	}
	
	public void addAnimGroup(AnimGroup animGroup) {
		groups.Add(animGroup);
	}
	
	public bool isEmpty() {
		if(groups.Count < 1) {
			return true;
		}
		return false;
	}
	
	public void stopChain(Animation modelAnimation) {
		if(modelAnimation == null) return;
		foreach(AnimGroup group in groups) {
			foreach(AnimConfig animConfig in group.listAnimConfig) {
				modelAnimation.Stop(animConfig.name);
			}
		}
	}
}

public class AnimGroup {
	public string groupName;
	public List<AnimConfig> listAnimConfig; //selected anim configs
	public bool isChain;
	protected int chainIndex;
	protected float chainResetTime;
	protected float lastChainTime;
	
	public AnimGroup (string groupName) {
		this.groupName = groupName;
		this.listAnimConfig = new List<AnimConfig>();
	}
	
	//returns a cloned instance to avoid issues with object references balooning out
	public AnimGroup getCloneInstance() {
		// MemberwiseClone is shallow: the clone shares the same listAnimConfig list and AnimConfig
		// objects, and copies isChain and the reset time.
		AnimGroup newGroup = (AnimGroup)this.MemberwiseClone();
		
		//don't copy these
		newGroup.lastChainTime = 0;
		newGroup.chainIndex = 0;
		
		return newGroup;
	}
	
	public AnimConfig getNextAnim() {
		if(isChain == false) {
			//pick a random one
			return listAnimConfig[Random.Range(0, listAnimConfig.Count)];
		} else {
			if(chainResetTime > 0) { //use chained animations
				if(Time.time - lastChainTime > chainResetTime) {
					chainIndex = 0;
				}
			} else { //no reset? Reset on every release
			
			}
			
			lastChainTime = Time.time;
			// Uses the same reset rule as the chain. chainResetTime stays 0 unless configAnimChain
			// sets it, and in that case the index only cycles.
			AnimConfig animConfig = this.listAnimConfig[chainIndex];
			
			chainIndex++;
			if(chainIndex >= this.listAnimConfig.Count) {
				chainIndex = 0;
			}
			return animConfig;
		}
	}

	public void configAnimChain(float timeReset) {
		isChain = true;
		chainResetTime = timeReset;
	}
	
	//0313 updated for animationState reference change from string
	public void configure(ActorModelLegacy actorModel, int animLayer, WrapMode wrap) {
		foreach(AnimConfig animConfig in listAnimConfig) {
			actorModel.configureAnim(animConfig.name, animLayer, wrap);
		}
	}
	
	//Refactored 0.8 -> Use AnimConfig instead of animName
	public AnimConfig addAnim(Animation modelAnimation, string animName) {
		// A config is added only when the clip exists; otherwise the result is null and the list
		// is unchanged.
		if(modelAnimation[animName] != null) {
			AnimConfig animConfig = new AnimConfig(animName);
			listAnimConfig.Add(animConfig);
			return animConfig;
		}
		return null;
	}
	
	public bool isEmpty() {
		if(listAnimConfig.Count < 1) {
			return true;
		}
		return false;
	}
}
