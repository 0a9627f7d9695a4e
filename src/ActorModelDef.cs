/*
 * Holds an actor model's animation sounds, movement settings, animation groups and group chains,
 * each in a dictionary keyed by name, and looks them up by name, with an optional second name to
 * fall back to. The add methods use Dictionary.Add, so adding a name that is already present
 * throws, while every lookup returns null when nothing matches. ToString walks the chains to list
 * each group and its configs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class ActorModelDef {
	public string id;
	protected Dictionary<string, AnimSound> dictAnimSound = new Dictionary<string, AnimSound>();
	protected Dictionary<string, AnimMove> dictAnimMove = new Dictionary<string, AnimMove>();
	protected Dictionary<string, AnimGroup> dictGroups = new Dictionary<string, AnimGroup>();
	protected Dictionary<string, AnimGroupChain> dictGroupChains = new Dictionary<string, AnimGroupChain>();
	public bool ragdollDeath;
	
	public ActorModelDef (string id) {
		this.id = id;
	}
	
	public override string ToString() {
		string s = id + " \n";
		
		foreach(KeyValuePair<string, AnimGroupChain> kvp in dictGroupChains) {
			s += "Chain: " + kvp.Key + "\n";
			foreach(AnimGroup group in kvp.Value.groups) {
				s += group.groupName + "\n";
				foreach(AnimConfig config in group.listAnimConfig) {
					s += config.ToString() + "\n";
				}
			}
		}
		return s;
	}
	
	/// <summary>
	/// The new def shares the same move and sound dictionaries by reference, so an add on either
	/// def shows up in both; groups, chains and ragdollDeath are not copied, so the copy starts
	/// with empty ones and false.
	/// </summary>
	public ActorModelDef getInstance() {
		ActorModelDef cinst = new ActorModelDef(this.id);
		cinst.dictAnimMove = this.dictAnimMove;
		cinst.dictAnimSound = this.dictAnimSound;
		return cinst;
	}
	
	public void addAnimSound(string name, AnimSound animSound) {
		this.dictAnimSound.Add(name, animSound);
	}
	
	public AnimSound getAnimSound(string name) {
		AnimSound animSound = null;
		if(this.dictAnimSound.TryGetValue(name, out animSound) == true) {
			return animSound;
		}
		return null;
	}
	
	public void addAnimMove(string name, AnimMove animMove) {
		this.dictAnimMove.Add(name, animMove);
	}
	
	public AnimMove getAnimMove(string name) {
		AnimMove animMove = null;
		if(this.dictAnimMove.TryGetValue(name, out animMove) == true) {
			return animMove;
		}
		return null;
	}
	
	public void addAnimGroupChain(AnimGroupChain groupChain) {
		this.dictGroupChains.Add(groupChain.groupChainName, groupChain);
	}
	
	public void addAnimGroup(AnimGroup animGroup) {
		dictGroups.Add(animGroup.groupName, animGroup);
	}
	
	public AnimGroupChain getGroupChain(string id) {
		// A null id returns null before the lookup, because Dictionary.TryGetValue throws on a
		// null key.
		if(id == null) return null;
		AnimGroupChain groupChain = null;
		if(dictGroupChains.TryGetValue(id, out groupChain) == true) {
			return groupChain;
		}
		return null;
	}
	
	public AnimGroupChain getGroupChain(string id, string fallbackId) {
		AnimGroupChain groupChain = null;
		// fallbackId is looked up only when id is missing, so ("heavy", "basic") returns the heavy
		// chain whenever it exists.
		if(dictGroupChains.TryGetValue(id, out groupChain) == true) {
			return groupChain;
		}
		
		if(dictGroupChains.TryGetValue(fallbackId, out groupChain) == true) {
			return groupChain;
		}
		return null;
	}
	
	public AnimGroup getGroup(string id) {
		AnimGroup animGroup = null;
		if(dictGroups.TryGetValue(id, out animGroup) == true) {
			return animGroup;
		}
		return null;
	}
	
	public AnimGroup getGroup(string id, string fallbackId) {
		AnimGroup animGroup = null;
		if(dictGroups.TryGetValue(id, out animGroup) == true) {
			return animGroup;
		}
		
		if(dictGroups.TryGetValue(fallbackId, out animGroup) == true) {
			return animGroup;
		}
		return null;
	}
}
