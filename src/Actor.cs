using UnityEngine;


public class Actor : GameBehaviourPersistent {
	public Transform myTransform;
	protected CharacterController controller;
	
	public enum MoveState {
		NONE,
		NORMAL,
		SNEAK,
		SWIM,
		RIDE,
		FALL,
		CLIMB,
		LEDGE_HANG,
		JUMP,
		EVADE
	}
	/// <summary>
	/// Stored here but set by child classes through moveStateBase.
	/// </summary>
	protected MoveState myMoveState = MoveState.NORMAL; //We are stoaring this in this parent class, but it is actually controlled  by the child classes
	
	/// <summary>
	/// Shared static, so changing it affects every actor.
	/// </summary>
	public static float THRESHHOLD_AT_POSITION = 0.5f;
	
	//If a movement choice is made in the child (Check for more in child though), the MoveState must be updated here (writing to variable should handle callback)
	public MoveState moveStateBase { //Movestate declared in parent, set by child. This does does not contain all stay the same as lower MoveState declared in child
		get { return myMoveState; }
		// The callback runs before the field is written, so inside onMoveStateChange myMoveState
		// still holds the old value. Setting the same value fires nothing.
		set {
			if(value != myMoveState) {
				this.onMoveStateChange(this.myMoveState, value); // Call onMoveStateChange if our MoveState changes
			}
			this.myMoveState = value;
		}
	}
	
	protected Vector3 tmpPos;
	
	public Actor () {
	}
	
	public CharacterController getCharacterController() {
		return controller;
	}
	
	private void Awake() {
	}
	
	//Callback is here to ensure no actions are developed based out of sync state change (e.g. PlayerControl.MoveState and Actor.MoveState)
	//This parent meothod needs to be overwritten in child class to handle such actions
	public virtual void onMoveStateChange(MoveState moveStateOld, MoveState moveStateNew) {
	}
	
	//New Common Functions and Region/////////////////////////////////////////////////////////////
	
	#region new common methods for moved from other classes to Actor
	
	public bool isAtPosition(Vector3 pos) {
		if(Vector3.Distance(myTransform.position, pos) < THRESHHOLD_AT_POSITION) {
			return true;
		}
		return false;
	}
	
	// ignore Y position
	public bool isAtPositionIgnoreY(Vector3 pos) {
		return this.isAtPositionIgnoreY(pos, THRESHHOLD_AT_POSITION);
	}
	
	/// <summary>
	/// Uses the actor's own height for the target, so only horizontal distance counts. The test is
	/// strict, so distance equal to the threshold is false.
	/// </summary>
	public bool isAtPositionIgnoreY(Vector3 pos, float threshhold) {
		tmpPos = pos;
		tmpPos.y = myTransform.position.y;
		if(Vector3.Distance(myTransform.position, tmpPos) < threshhold) {
			return true;
		}
		return false;
	}
	
	public bool isInRangePosition(Vector3 pos, float range) {
		if(Vector3.Distance(myTransform.position, pos) < range) {
			return true;
		}
		return false;
	}
	
	//ignore Y position
	public bool isInRangePositionIgnoreY(Vector3 pos, float range) {
		tmpPos = pos;
		tmpPos.y = myTransform.position.y;
		if(Vector3.Distance(myTransform.position, tmpPos) < range) {
			return true;
		}
		return false;
	}
	
	public bool isPositionInView(Vector3 pos) { //default to 0.85f to match TargetingMgr
		return this.isPositionInView(pos, 0.85f);
	}
	
	/// <summary>
	/// Horizontal view cone. A dot of 0.85 is about a 31.8 degree half-angle. A target at the exact
	/// same spot normalizes to zero and fails any positive minimum.
	/// </summary>
	public bool isPositionInView(Vector3 pos, float minDotProduct) {
			tmpPos = pos - myTransform.position;
			tmpPos.y = 0;
			if(Vector3.Dot(myTransform.forward, tmpPos.normalized) >= minDotProduct) {
				return true;
			}
		return false;
	}
	#endregion
}
