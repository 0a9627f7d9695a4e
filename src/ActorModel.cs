/*
 * Caches its own transform and Animator when init runs, then forwards float parameters to that
 * Animator, doing nothing while no Animator was found.
 */
using UnityEngine;

using System;

using Random = UnityEngine.Random;

public class ActorModel : MonoBehaviour {
	
	public SoundPoolCombatSource.PoolId combatSourcePoolId;
	public SoundPoolCombatTarget.PoolId combatTargetPoolId;
	protected Transform myTransform;
	
	
	public ActorModel () {
	}
	
	public Animator animator {get;set;}
	
	public virtual void init() {
		this.myTransform = transform;
		animator = GetComponent<Animator>();
	}

	public void setAnimatorParam(string name, float val) {
		if(this.animator == null) {
			return;
		}
		this.animator.SetFloat(name, val);
	}
}
