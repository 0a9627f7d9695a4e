using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimatorGameModel : MonoBehaviour
{
	public enum ActionID { None, Dodge, Parry, Block, Bash, Grab, Hit, HitBig, HitForward, HitBigForward, Stun, Knockdown, KnockdownForward, Loot, Pull, Push, PushBig, StepActivate, Look, Hide, SetTrap, Use, Drink,
		WandShoot, Bite, Pose, Charge, JumpOver, Dig, WalkLoop, PickUp, PutDown, Cry, TalkIdle, TalkActive, TalkProtest, Sleep, Receive,
		AttackSpecial1, AttackSpecial2, AttackSpecial3, AttackSpecial4, AttackSpecial5, AttackSpecial6, AttackSpecialBow,
		Ability1, Ability2, Ability3, Ability4, Ability5, Ability6, Ability7, Ability8, Instant };

	public static int PARAM_SPEED = Animator.StringToHash("Speed");
	public static int PARAM_MOVE_X = Animator.StringToHash("MoveX");
	public static int PARAM_MOVE_Y = Animator.StringToHash("MoveY");
	public static int PARAM_MOVE_Z = Animator.StringToHash("MoveZ");
	public static int PARAM_TURN_SPEED = Animator.StringToHash("TurnSpeed");
	public static int PARAM_ATTACK_STYLE = Animator.StringToHash("AttackStyle");
	public static int PARAM_DEAD = Animator.StringToHash("Dead");
	public static int PARAM_RANDOM = Animator.StringToHash("Random");
	public static int PARAM_SPECIAL = Animator.StringToHash("Special");

	// normally when one state is finished, it will transition into another state
	// but in the case of attack, its possible that the next attack is not moved into
	// this is the tag that is used to determine if
	public static int STATE_TAG_ACTION_READY = Animator.StringToHash("ActionReady");
	public static int STATE_TAG_ACTION = Animator.StringToHash("Action");
	public static int STATE_TAG_ACTION_NO_INTERRUPT = Animator.StringToHash("ActionNoInterrupt");
	// this tag is used to stop a state exit from doing a time.resume
	public static int STATE_TAG_RESET_OVERLAY = Animator.StringToHash("ResetOverlay");

	// BAD - if we could do a transition hash, that would be better
	public static int STATE_HASH_KNOCKDOWN = Animator.StringToHash("Base Layer.Knockdown");
	public static int STATE_HASH_KNOCKDOWN_FORWARD = Animator.StringToHash("Base Layer.KnockdownForward");
	public static int STATE_HASH_STUN = Animator.StringToHash("Base Layer.Stun");

	// this is public so the animator can be public, and accessed externally
	[HideInInspector]public Dictionary<ActionID, AnimatorActionInfo> dictInfo = new Dictionary<ActionID, AnimatorActionInfo>();

	public static ActionID convertActionID(string s)
	{
		// Throws if the string is not an ActionID member name; the match is case-sensitive.
		return (ActionID)System.Enum.Parse(typeof(ActionID), s);
	}

	public static bool isSpecialAttack(ActionID action)
	{
		// Relies on the enum order: every member from AttackSpecial1 through AttackSpecialBow
		// counts, so a new special attack must go inside that range.
		if (action >= ActionID.AttackSpecial1 && action <= ActionID.AttackSpecialBow)
			return true;
		return false;
	}

	protected GameActor actor;
	protected CharacterController cc;
	protected Transform myTransform;
	protected Animator animator;
	protected Vector3 diff;
	protected float moveSpeed;
	protected RaycastHit hitInfo;
	protected float moveZ;
	protected float moveY;
	protected float timeLastAction;

	// inverse kinematics
	protected bool hasIK;
	protected Vector3 ikPos;
	protected float ikWeight;
	protected Transform tShipWheelRight, tShipWheelLeft;





	public virtual void resetAnimationState()
	{
		fadeToState("Idle");
	}

	public bool hasTimeElapsedSinceAction(float t)
	{
		if (Time.time - timeLastAction > t)
			return true;
		return false;
	}

	public void runInterrupt()
	{
		// Action names double as animator state names, so the Hit state must be named exactly
		// "Hit".
		fadeToState(ActionID.Hit.ToString());
	}

	public bool canInterruptState()
	{
		// A no-interrupt state blocks interruption both while it plays and while the animator is
		// crossfading into it.
		if (animator.GetCurrentAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_NO_INTERRUPT)
		{
			return false;
		}

		if (animator.IsInTransition(0))
		{
			if (animator.GetNextAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_NO_INTERRUPT)
			{
				return false;
			}
		}

		return true;
	}

	public bool isActionState()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION ||
		    animator.GetCurrentAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_NO_INTERRUPT)
		{
			return true;
		}
		
		if (animator.IsInTransition(0))
		{
			if (animator.GetNextAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION ||
			    animator.GetNextAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_NO_INTERRUPT)
			{
				return true;
			}
		}

		return false;
	}

	public bool isActionReadyState()
	{
		// During a transition only the target state decides readiness, so a ready state being left
		// does not count.
		if (animator.IsInTransition(0))
		{
			if (animator.GetNextAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_READY)
			{
				return true;
			}
			return false;
		}
		else
		{
			if (animator.GetCurrentAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_READY)
			{
				return true;
			}
		}

		return false;
	}

	public bool runAction(ActionID actionId)
	{
		return runAction(actionId, false);
	}

	public bool runAction(ActionID actionId, bool force)
	{
		return runAction(actionId, force, 0.2f);
	}

	/// <summary>
	/// Unless forced, an action only starts from a state tagged ActionReady. Returns false when
	/// refused, and timeLastAction then stays unchanged.
	/// </summary>
	public bool runAction(ActionID actionId, bool force, float tFade)
	{
		// attacks require force because the ready state is more generic - that is not att "READY"
		if (!force && !isActionReadyState())
			return false;

		// The enum name is used as the state name; if the state is missing, fadeToState only logs
		// a warning, yet this still returns true.
		fadeToState(actionId.ToString(), tFade);
		timeLastAction = Time.time;
		return true;
	}

	protected void fadeToState(string stateName)
	{
		fadeToState(stateName, 0.3f);
	}

	protected void fadeToState(string stateName, float tFade)
	{
		if (!animator.HasState(0,  Animator.StringToHash(stateName)))
		{
			Debug.LogWarning(actor.name + " doesnt have state: " + stateName);
			return;
		}
		// CrossFade takes a normalized fade, so the fade in seconds is converted against the
		// current state's length. For example, 0.3 s on a 1.5 s clip would give 0.2.
		animator.CrossFade(stateName, GameUtil.convertRealToNormalized(tFade, animator.GetCurrentAnimatorStateInfo(0).length), 0, 0f);
	}

	public void setIKTarget(Transform tTarget, float timeFadeTo, float timeHold, float timeFadeOut)
	{
		// Clearing the wheel targets means a later sailing IK pass has no wheel transforms to read
		// until setIKTargetShipWheel runs again.
		tShipWheelRight = null;
		tShipWheelLeft = null;
		StartCoroutine(doSetIKTarget(tTarget, timeFadeTo, timeHold, timeFadeOut));
	}

	public void setIKTargetShipWheel(Transform tTargetRight, Transform tTargetLeft)
	{
		// we have two targets that we want to literally keep track of every frame
		tShipWheelRight = tTargetRight;
		tShipWheelLeft = tTargetLeft;

		// but we want ot be able to control the weights
		// we want to be able to fade in, and then at some point, tell our OnAnimatorIK to fade out
		hasIK = true;
		ikWeight = 1f;
	}

	/// <summary>
	/// Three phases: the weight ramps 0 to 1 over timeFadeTo, holds at 1 for timeHold while
	/// tracking the target, then ramps 1 to 0 over timeFadeOut. A zero duration divides to infinity
	/// or NaN; infinity ends the phase at once, but 0/0 is NaN and never reaches 1.
	/// </summary>
	protected IEnumerator doSetIKTarget(Transform tTarget, float timeFadeTo, float timeHold, float timeFadeOut)
	{
		hasIK = true;

		// fade to
		ikWeight = 0f;
		// The target position is only refreshed during the hold phase, so during the fades the
		// hand aims at a position from earlier.
		ikPos = tTarget.position;
		float timeElapsed = 0f;
		bool done = false;
		while (!done)
		{
			float t = timeElapsed / timeFadeTo;
			if (t >= 1f)
			{
				t = 1f;
				done = true;
			}

			ikWeight = t;

			timeElapsed += Time.deltaTime;
			yield return null;
		}

		// hold
		timeElapsed = 0f;
		done = false;
		while (!done)
		{
			float t = timeElapsed / timeHold;
			if (t >= 1f)
			{
				t = 1f;
				done = true;
			}

			ikWeight = 1f;
			ikPos = tTarget.position;

			timeElapsed += Time.deltaTime;
			yield return null;
		}

		// fade out
		timeElapsed = 0f;
		done = false;
		while (!done)
		{
			float t = timeElapsed / timeFadeOut;
			if (t >= 1f)
			{
				t = 1f;
				done = true;
			}

			ikWeight = 1f - t;

			timeElapsed += Time.deltaTime;
			yield return null;
		}

		ikWeight = 0f;
		// Waiting two frames at zero weight lets OnAnimatorIK apply the zero before hasIK turns
		// off, so the hand does not snap.
		yield return null;
		yield return null;
		hasIK = false;
	}

	void OnAnimatorIK(int layerIndex)
	{
		if (layerIndex == 0)
		{
			if (hasIK)
			{
				// we dont want to have any blending here, because nobody else should really be animating IK
				if (!Galleon.isSailing || tShipWheelRight == null || tShipWheelLeft == null)
				{
					// this is how we move around the hand (wrapping around the wheel)
					AvatarIKGoal handGoal = AvatarIKGoal.RightHand;
					animator.SetIKPosition(handGoal, ikPos);
					animator.SetIKPositionWeight(handGoal, ikWeight);
				}
				else
				{
					AvatarIKGoal handGoal = AvatarIKGoal.RightHand;
					animator.SetIKPosition(handGoal, tShipWheelRight.position);
					animator.SetIKPositionWeight(handGoal, ikWeight);
					
					handGoal = AvatarIKGoal.LeftHand;
					animator.SetIKPosition(handGoal, tShipWheelLeft.position);
					animator.SetIKPositionWeight(handGoal, ikWeight);
				}
			}
		}
	}
}
