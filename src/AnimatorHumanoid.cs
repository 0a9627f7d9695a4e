using UnityEngine;

// this is a custom class for this source
public class AnimatorHumanoid : AnimatorGameModel
{
	/// <summary>
	/// These values must match the AttackStyle integers used by the animator controller's
	/// transitions.
	/// </summary>
	public static int ATTACK_STYLE_NONE = 0;
	public static int ATTACK_STYLE_SINGLE = 1;
	public static int ATTACK_STYLE_DUAL = 2;
	public static int ATTACK_STYLE_BOW = 3;
	public static int ATTACK_STYLE_STAFF = 4;
	public static int ATTACK_STYLE_TWO_HANDED = 5;
	public static int ATTACK_STYLE_FISHING = 13;

	/// <summary>
	/// A value of 0 or less means the style comes from the equipped weapons; a positive value
	/// overrides it unless a bow is equipped.
	/// </summary>
	public int defaultAttackStyle = -1;
	protected float timeDismount;

	protected int moveStyle;
	private float timeLastSheathe, timeLastUnsheathe;
	private float overlayWeight;
	private float lastMoveStyle;



	private void Awake()
	{
		myTransform = transform;
		animator = gameObject.GetComponent<Animator>();
	}

	private void Start()
	{
		actor = transform.root.GetComponent<GameActor>();
		cc = transform.root.GetComponent<CharacterController>();
	}

	public void OnAnimatorMove()
	{
		// if we are in cutscene or conversation state
		if (actor == null)
			return;

		// if we are inmenu state or load screen state
		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY)
		{
			// let the others handle movement if we are not in play state
			return;
		}

		if (actor.isRiding)
		{
			// This is refreshed every riding frame, so after dismounting the next second uses the
			// falling branch below.
			timeDismount = Time.time + 1f;
			// While mounting, vertical speed is cleared and the root motion delta is only stored,
			// never applied through cc.Move.
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Riding.Mount"))
			{
				actor.moveY = 0f;
				diff = animator.deltaPosition;
			}
			else
			{
				cc.Move(actor.moveY * Vector3.up * Time.deltaTime + actor.getVehicle().gameModelRidable.moveDir.normalized * actor.getVehicle().gameModelRidable.currentRideSpeed * Time.deltaTime);
			}
		}
		else if (Time.time < timeDismount)
		{
			// we are falling because we just dismounted
			PlayerInterface.instance.currentActor.groundedLastFrame = false;
			actor.moveY = 0f;
			diff = animator.deltaPosition;
			cc.Move(actor.moveY * Vector3.up * Time.deltaTime + diff);
		}
		else if (actor.isClimbing)
		{
			// BAD
			moveZ = animator.GetFloat(PARAM_MOVE_Z);
			diff = animator.deltaPosition;
			// Climb input is added once and then cleared, so each climbMove is applied in a single
			// frame only.
			diff += actor.climbMove;
			actor.climbMove = Vector3.zero;
			cc.Move(actor.moveY * Vector3.up * Time.deltaTime + diff + myTransform.forward * moveZ * Time.deltaTime);
		}
		else
		{
			// When the animator sets MoveZ, movement is driven by that speed and scaled by
			// playback speed and the move speed bonus. Otherwise root motion is used, scaled by
			// the same bonus.
			moveZ = animator.GetFloat(PARAM_MOVE_Z) * animator.speed * actor.attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.MOVE_SPEED_BONUS);
			if (moveZ != 0f)
			{
				if (actor.platformMove != Vector3.zero)
				{
					// The platform offset is applied as its own move and cleared, so a platform's
					// motion is applied only once.
					cc.Move(actor.platformMove);
					actor.platformMove = Vector3.zero;
				}

				if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First && PlayerInterface.instance.currentActor == actor)
				{
					// In first person the player moves along the input direction so strafing
					// works; under a 0.1 magnitude it falls back to facing forward.
					if (actor.moveDir.magnitude > 0.1f)
						cc.Move(actor.moveY * Vector3.up * Time.deltaTime + actor.moveDir * moveZ * Time.deltaTime);
					else
						cc.Move(actor.moveY * Vector3.up * Time.deltaTime + actor.myTransform.forward * moveZ * Time.deltaTime);
				}
				else
				{
					cc.Move(actor.moveY * Vector3.up * Time.deltaTime + actor.myTransform.forward * moveZ * Time.deltaTime);
				}
			}
			else
			{
				diff = animator.deltaPosition * actor.attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.MOVE_SPEED_BONUS);
				if (actor.platformMove != Vector3.zero)
				{
					cc.Move(actor.platformMove);
					actor.platformMove = Vector3.zero;
				}
				cc.Move(actor.moveY * Vector3.up * Time.deltaTime + diff);
			}
		}
	}

	private void Update()
	{
		if (actor == null)
			return;

		// the editor has this component before the others, so our player is actually not initialized
		// or our GameMgr is not available, as this is the case when we are playing in a standalone scene
		if (GameMgr.instance == null)
			return;

		if (actor.gameModel == null)
			return;

		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY)
			return;

		// combared to animation logic, calculating the moveSpeed is not really a manipulation of animation variables
		// its just retrieving the current player speed, and then the animation determines what the speed variable corresponds to
		diff = actor.moveDir;
		diff.y = 0f;
		if (actor == PlayerInterface.instance.currentActor)
		{
			moveSpeed = actor.moveDir.magnitude;
		}
		else
		{
			moveSpeed = actor.moveDir.magnitude;
			// Non-player actors use speedFactor as the blend speed while they are moving, so walk
			// versus run follows their intended pace.
			if (moveSpeed > 0.01f && actor.speedFactor > 0.01f)
			{
				moveSpeed = actor.speedFactor;
			}
		}
		animator.SetFloat(PARAM_SPEED, moveSpeed);

		if (actor.isCombatReady && !actor.gameModel.weaponInHand && actor.gameModel.canSheathWeapons && !actor.isDead)
		{
			// go into combat from a non conmbat state, we start by unsheathing
			if (animator.GetCurrentAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_READY && 
			    !animator.IsInTransition(0) && actor.hasTimeElapsedSinceInterrupt(3f))
			{
				// what happens when we dont actually have a weapon though?
				// we also have to find a way to do an overlay on top of all this magic, because the overlay has to be frame based
				// where his right hand goes into his pocket to pull out a weapon
				animator.CrossFade(getUnsheatheStateName(), GameUtil.convertRealToNormalized(0.1f, animator.GetCurrentAnimatorStateInfo(0).length), 0, 0.1f);
			}
		}
		else if (!actor.isCombatReady && actor.gameModel.weaponInHand && actor.gameModel.canSheathWeapons && !actor.isDead)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).tagHash == STATE_TAG_ACTION_READY && !animator.IsInTransition(0))
			{
				animator.CrossFade(getSheatheStateName(), GameUtil.convertRealToNormalized(0.1f, animator.GetCurrentAnimatorStateInfo(0).length), 0, 0.1f);
			}
		}

		animator.SetFloat(PARAM_MOVE_Y, actor.moveY);
		animator.SetBool(PARAM_DEAD, actor.isDead);
		// This is re-rolled every frame in the range 0 to 99, so transitions that read it pick
		// variants by chance.
		animator.SetInteger(PARAM_RANDOM, Random.Range(0, 100));

		// environment states
		animator.SetBool("Fall", actor.isFalling);
		animator.SetBool("Swim", actor.isSwimming);
		animator.SetBool("Climb", actor.isClimbing);
		animator.SetBool("Ride", actor.isRiding);

		// set attack style
		if (!actor.gameModel.weaponInHand || !actor.isCombatReady || actor.isSwimming || actor.isRiding || 
		    actor.moveY <= -6f || !actor.isAttacking || moveSpeed != 0f)
		{
			animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_NONE);
		}
		else
		{
			if (defaultAttackStyle > 0)
			{
				// BAD
				if (actor.hasBowEquipped())
				{
					animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_BOW);
				}
				else
				{
					animator.SetInteger(PARAM_ATTACK_STYLE, defaultAttackStyle);
				}
			}
			else
			{
				if (actor.isDualWielding())
				{
					animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_DUAL);
				}
				else if (actor.hasBowEquipped())
				{
					animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_BOW);
				}
				else if (actor.hasStaffEquipped())
				{
					animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_STAFF);
				}
				else if (actor.hasTwoHandedEquipped())
				{
					// A fishing pole counts as two-handed, so it must be checked inside that
					// branch before the two-handed style applies.
					if (actor.hasFishingPoleEquipped())
						animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_FISHING);
					else
						animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_TWO_HANDED);
				}
				else
				{
					animator.SetInteger(PARAM_ATTACK_STYLE, ATTACK_STYLE_SINGLE);
				}
			}
		}

		// MoveStyle values are -1 for sneak, 0 for none, 1 to 6 for weapon stances, and 7 for a
		// torch. A fishing pole reuses the single-weapon stance 1.
		moveStyle = 0;
		if (actor.isSneaking)
		{
			moveStyle = -1;
		}
		else if (actor.gameModel.weaponInHand)
		{
			moveStyle = 1;
			if (actor.isDualWielding())
				moveStyle = 2;
			else if (actor.hasBowEquipped())
				moveStyle = 3;
			else if (actor.hasStaffEquipped())
				moveStyle = 4;
			else if (actor.hasTwoHandedEquipped())
			{
				// can fish with both hand weapons
				if (actor.hasFishingPoleEquipped())
					moveStyle = 1;
				else
					moveStyle = 5;
			}
			else if (actor.hasShieldEquipped())
				moveStyle = 6;
		}
		else if (actor.hasTorchEquipped())
		{
			moveStyle = 7;
		}

		animator.SetFloat("MoveStyle", moveStyle);
	}

	// to make life easier, we did this in our animation window to turn off weapons
	// after a death animation
	// this is just a helper
	public void onNextState()
	{
		resetAnimationState();
	}

	public override void resetAnimationState()
	{
		if (actor == null)
			return;

		if (actor.isDead)
		{
			fadeToState("Dead");
		}
		else if (actor.isSwimming)
		{
			if (moveSpeed < 0.01f)
				fadeToState("SwimIdle");
			else
				fadeToState("Swim");
		}
		else if (moveSpeed < 0.01f)
		{
			fadeToState("Idle");
		}
		else if (moveSpeed <= 0.5f)
		{
			fadeToState("Walk");
		}
		else
		{
			fadeToState("Run");
		}
	}

	protected string getUnsheatheStateName()
	{
		if (actor.isDualWielding())
		{
			return("UnsheatheDual");
		}
		else if (actor.hasBowEquipped())
		{
			return ("UnsheatheBow");
		}
		else
		{
			return("Unsheathe");
		}
	}
	
	protected string getSheatheStateName()
	{
		if (actor.isDualWielding())
		{
			// The running variants apply only to the player while moving above 0.1.
			if (moveSpeed > 0.1f && actor.isPlayer())
			{
				return("SheatheDualRun");
			}
			else
			{
				return("SheatheDual");
			}
		}
		else if (actor.hasBowEquipped())
		{
			if (moveSpeed > 0.1f && actor.isPlayer())
			{
				return ("SheatheBowRun");
			}
			else
			{
				return ("SheatheBow");
			}
		}
		else
		{
			if (moveSpeed > 0.1f && actor.isPlayer())
			{
				return("SheatheRun");
			}
			else
			{
				return("Sheathe");
			}
		}
	}
}
