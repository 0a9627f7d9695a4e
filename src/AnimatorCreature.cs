using UnityEngine;

/// <summary>
/// Animator for Player & NPC
/// </summary>
public class AnimatorCreature : AnimatorGameModel {

  /// <summary>
  /// Is attack allowed while actor (the player) is swimming.
  /// </summary>
  public bool canAttackWhileSwimming;

  public AnimatorCreature() {
  }

  private void Awake() {
    myTransform = transform;
    animator = gameObject.GetComponent<Animator>();
  }

  private void Start() {
    actor = transform.root.GetComponent<GameActor>();
    cc = transform.root.GetComponent<CharacterController>();
  }

  /// <summary>
  /// Applies root motion through the character controller only in PLAY state, so the animator never
  /// moves the transform directly.
  /// </summary>
  public void OnAnimatorMove() {
    if ( actor == null ) {
      return;
    }

    if ( MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY ) {
      // move only if we are actually animating something
      moveZ = animator.GetFloat( PARAM_MOVE_Z ) * animator.speed * actor.attMgr.getAttributeValueAsPercentFactor( Attribute.AttributeId.MOVE_SPEED_BONUS );
      if ( moveZ != 0 ) {
        // Platform displacement is applied once and then cleared, so it is not applied twice.
        if ( actor.platformMove != Vector3.zero ) {
          cc.Move( actor.platformMove );
          actor.platformMove = Vector3.zero;
        }
        // Only the player in first person may move along moveDir without facing it.
        if ( CameraMgr.instance.cameraModeId == CameraMgr.Mode.First && PlayerInterface.instance.currentActor == actor ) {
          // first person mode doesn't turn to the direction it's walking... just translate anotherward
          if ( actor.moveDir.magnitude > 0.1f ) {
            // use another direction to move
            cc.Move( ( actor.moveY * Vector3.up ) * Time.deltaTime + actor.moveDir * moveZ * Time.deltaTime );
          } else {
            cc.Move( ( actor.moveY * Vector3.up ) * Time.deltaTime + actor.myTransform.forward * moveZ * Time.deltaTime );
          }
        } else {
          // all movements is in the forward direction
          cc.Move( ( actor.moveY * Vector3.up ) * Time.deltaTime + actor.myTransform.forward * moveZ * Time.deltaTime );
        }
      } else {
        // don't need z movement, just use the animation movement
        diff = animator.deltaPosition * actor.attMgr.getAttributeValueAsPercentFactor( Attribute.AttributeId.MOVE_SPEED_BONUS );
        if ( actor.platformMove != Vector3.zero ) {
          cc.Move( actor.platformMove );
          actor.platformMove = Vector3.zero;
        }
        cc.Move( ( actor.moveY * Vector3.up ) * Time.deltaTime + diff );
      }
    }
  }

  private void Update() {
    if ( actor == null ) {
      return;
    }

    if ( GameMgr.instance == null ) {
      return;
    }

    if ( actor.gameModel == null ) {
      return;
    }

    // only do things in the update if playing
    if ( MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY ) {
      return;
    }

    // get moving speed
    diff = actor.moveDir;
    // The flattened diff is overwritten before use, and speed is taken from the unflattened
    // moveDir.
    diff.y = 0;
    moveSpeed = actor.moveDir.magnitude;
    // Any real movement reports speedFactor as the speed, unless that factor is below 0.01.
    if ( moveSpeed > 0.01f && actor.speedFactor >= 0.01f ) {
      moveSpeed = actor.speedFactor;
    }

    // tell the Mecanim state machine what the value of the various parameters are
    animator.SetFloat( PARAM_SPEED, moveSpeed );
    animator.SetFloat( PARAM_MOVE_Y, actor.moveY );
    animator.SetBool( PARAM_DEAD, actor.isDead );
    animator.SetInteger( PARAM_RANDOM, UnityEngine.Random.Range( 0, 100 ) );
    // Attack style 1 requires all of these: weapon in hand, combat ready, allowed while swimming,
    // not falling fast (moveY at or below -6), attacking, and standing still.
    if ( !actor.gameModel.weaponInHand || !actor.isCombatReady || ( actor.isSwimming && !canAttackWhileSwimming ) || ( actor.moveY <= -6 ) || !actor.isAttacking || moveSpeed != 0 ) {
      animator.SetInteger( PARAM_ATTACK_STYLE, 0 );
    } else {
      animator.SetInteger( PARAM_ATTACK_STYLE, 1 );
    }
  }

  /// <summary>
  /// This event occurs once the previous state has been left, 
  /// but before fade to the next state has started blending the two states in. 
  /// Can be used for instance to update state associated data in the animator or actor.
  /// </summary>
  public void onNextState() {
    MonoBehaviour.print( gameObject.name + " onNextState" );
    resetAnimationState();
  }
  
  /// <summary>
  /// Picks the state from speed: below 0.01 is Idle, up to 0.5 is Walk, above that is Run. Dead
  /// overrides all.
  /// </summary>
  public override void resetAnimationState() {
    if ( actor == null ) {
      return;
    }

    if ( actor.isDead ) {
      fadeToState( "Dead" );
    } else if ( moveSpeed < 0.01f ) {
      fadeToState( "Idle" );
    } else if ( moveSpeed <= 0.5f ) {
      fadeToState( "Walk" );
    } else {
      fadeToState( "Run" );
    }
  }
}
