using UnityEngine;

/// <summary>
/// This class handles the right swipe of the game.  The right swipe is used to change the character's
/// facing direction.
/// </summary>
public class SwipeLookCustomize : SimpleGUIElement {
  public float turnSpeed = 20f;
  public float minRelX = 0.3f;
  public float maxRelX = 0.7f;
  public float minRelY;    
  public float maxRelY = 0.85f;
  protected float screenXMin;
  protected float screenXMax;
  protected float screenYMin;
  protected float screenYMax;

  protected Transform tPlayer;  

  protected float angleY;  

  // tells how fast the player is rotating in response to a finger movement.
  protected float lastTurnSpeed;

  // used as a temporary variable to keep from having to create too many variables
  protected float tmp;
  protected float tmp2;
  protected float lastLookUpSpeed;

  // the touch id of the touch that controls this element
  protected int fingerId = -1;


  public SwipeLookCustomize() {
  }

  private void Awake() {
  }

  /// <summary>
  /// The bounds are fixed in pixels from the screen size at this call, so a later resolution change
  /// is not picked up until init runs again.
  /// </summary>
  public override void init() {
    guiLayer = -10;

    screenXMin = minRelX * Screen.width;
    screenXMax = maxRelX * Screen.width;
    screenYMin = minRelY * Screen.height;
    screenYMax = maxRelY * Screen.height;


    SimpleGUI.instance.addElement( this, true );
  }
    
  public override bool processActivated( Vector2 pos, int fingerId ) {
    this.fingerId = fingerId;
    return false;
  }

  public override bool processActiveContinued( Vector2 pos, Vector2 posDelta, int fingerId ) {
    if ( Mathf.Abs( posDelta.x ) > 0f ) {
      // Averages this frame's turn with the last one to smooth the swipe. Example: delta 10, speed
      // 20, dt 0.02, last 2 gives (4+2)/2 = 3 degrees.
      tmp = ( ( posDelta.x * turnSpeed * SimpleGUI.instance.timeDeltaReal ) + lastTurnSpeed ) * 0.5f;
      // Rotation is negated, so a swipe to the right turns the actor the other way in yaw.
      PlayerInterface.instance.currentActor.myTransform.Rotate( 0f, -tmp, 0f );
      lastTurnSpeed = tmp;
    } else {
      // A frame with no horizontal movement clears the smoothing, so the next swipe starts fresh.
      lastTurnSpeed = 0f;
      tmp = 0f;
    }

    return false;
  }

  public override bool processDeactivated( Vector2 pos, int fingerId ) {
    this.fingerId = -1;  // return the finger id of the touch because the touch used to control this element has ended
    tmp = 0f;
    return false;
  }

  public override void processController() {
    if ( InputHandler.instance.mapControllerInput[ InputHandler.ControllerInput.RStickX ].getAxis() != 0f ) {
      // Like the swipe, the stick averages this frame's turn with the last one. So the turn settles
      // to a steady rate while the stick is held.
      tmp = ( InputHandler.instance.mapControllerInput[ InputHandler.ControllerInput.RStickX ].getAxis() * turnSpeed * SimpleGUI.instance.timeDeltaReal + lastTurnSpeed ) * 0.5f;
      PlayerInterface.instance.currentActor.myTransform.Rotate( 0f, -tmp, 0f );
      lastTurnSpeed = tmp;
    } else {
      lastTurnSpeed = 0f;
      tmp = 0f;
    }
  }

  public override bool isInBounds( Vector2 pos, int fingerId ) {
    // A finger that already owns this element stays in bounds even after it leaves the band.
    if ( this.fingerId == fingerId ) {
      return true;
    }

    if ( pos.x < screenXMin ) {
      return false;
    }
    if ( pos.x > screenXMax ) {
      return false;
    }
    if ( pos.y < screenYMin ) {
      return false;
    }
    if ( pos.y > screenYMax ) {
      return false;
    }

    return true;
  }

}
