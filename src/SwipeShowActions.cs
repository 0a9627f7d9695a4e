/*
 * Watches touches in a vertical band of the screen, set from relative heights. It records where
 * each touch began so that its end point can be compared with the start. It joins the GUI as an
 * element and also registers a raw per-touch callback with the input handler, so ProcessTouch
 * receives the touch phases directly.
 */
using UnityEngine;

public class SwipeShowActions : SimpleGUIElement {
  public float minRelY = 0.2f;
  public float maxRelY = 0.85f;
  protected float screenXMin;
  protected float screenXMax;
  protected float screenYMin;
  protected float screenYMax;
  protected Vector2 posActivateStart;

  public SwipeShowActions() {
  }

  public override void init() {
    // Relative fractions become pixels here: with minRelY 0.2 on a screen 1000 pixels high, the
    // band starts at y 200.
    screenYMin = minRelY * Screen.height;
    screenYMax = maxRelY * Screen.height;

    SimpleGUI.instance.addElement( this, false );
      
    SimpleGUI.instance.getInputHandler().listTouchHandlers.Add( 
                                                               new ProcessTouchHandler( ProcessTouch ) );
  }

  public override bool processActiveContinued( Vector2 pos, Vector2 posDelta, int fingerId ) {
    return true;
  }

  public override bool isInBounds( Vector2 pos, int fingerId ) {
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


  public void ProcessTouch( Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta, float pressure, float maxPressure ) {
    if ( !isEnabled ) {
      return;
    }

    if ( phase == TouchPhase.Began ) {
      posActivateStart = pos;
    }

    if ( phase == TouchPhase.Ended ) {
      if ( Vector2.Distance( posActivateStart, pos ) < ( Screen.width * 0.06f ) ) {
        // finger moved less than just a few pixels
      }
    }
  }


}
