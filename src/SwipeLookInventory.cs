using UnityEngine;

/// <summary>
/// This class handles the right swipe of the inventory.  
/// </summary>
public class SwipeLookInventory : SimpleGUIElement {
  public float turnSpeed = 20f;
  public float minRelX = 0.3f;
  public float maxRelX = 0.7f;
  public float minRelY;
  public float maxRelY = 0.85f;
  public GameObject target;
  protected float screenXMin;
  protected float screenXMax;
  protected float screenYMin;
  protected float screenYMax;

  protected Transform tPlayer;  

  protected float angleUp;

  protected float angleY = 0f;

  // tells how fast the player is rotating in response to a finger movement.
  protected float lastTurnSpeed;

  // used as a temporary variable to keep from having to create too many variables
  protected float tmp;
  protected float tmp2;
  protected float lastLookUpSpeed;

  // the touch id of the touch that controls this element
  protected int fingerId = -1;


  public SwipeLookInventory() {
  }

  private void Awake() {
  }

  public override void init() {
    guiLayer = 3;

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
      // Same half-average smoothing as the character swipe, e.g. 4 this frame and 2 before gives
      // 3.
      tmp = ( ( posDelta.x * turnSpeed * SimpleGUI.instance.timeDeltaReal ) + lastTurnSpeed ) * 0.5f;
      lastTurnSpeed = tmp;
      angleY += tmp;
    } else {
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

  /// <summary>
  /// Resolves one missing reference per frame, player first and then the camera object found by
  /// name. Orbiting starts only after both are set.
  /// </summary>
  private void LateUpdate() {
    if ( isEnabled ) {
      if ( tPlayer == null ) {
        tPlayer = PlayerInterface.instance.currentActor.myTransform;
      } else if ( target == null ) {
        target = GameObject.Find( "CameraPostGui" );
      } else {
        // Only orbits while a finger owns the element. tmp is applied every frame, so a held but
        // still finger keeps the last delta until the next move event clears it.
        if ( fingerId != -1 ) {
          target.transform.RotateAround( tPlayer.position, Vector3.up, tmp );
        }
      }
    }
  }

  public override bool isInBounds( Vector2 pos, int fingerId ) {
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
