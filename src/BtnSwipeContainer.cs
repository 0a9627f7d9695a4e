/*
 * Slides a target container between hidden and shown positions on swipes that start inside a
 * screen-relative region. init turns the region into pixels, registers with SimpleGUI for swipe
 * events and picks an aspect-specific shown position. processSwipe then filters by start point and
 * length and picks a direction.
 */
using UnityEngine;

public class BtnSwipeContainer : SimpleGUIElement {

	public SimpleGUIContainer targetContainer;
	
	/// <summary>
	/// Bounds are fractions of screen width and height.
	/// </summary>
	public float minRelX = 0.3f;
	public float maxRelX = 0.7f;
	
	public float minRelY;
	public float maxRelY = 0.85f; // a little above the top of the virtual buttons
	
	public Vector2 posHidden;
	public Vector2 posShown;
	
	public bool customShown43;
	public Vector2 posShown43;

	public bool customShown169;
	public Vector2 posShown169;
	
	protected float screenXMin;
	protected float screenXMax;
	protected float screenYMin;
	protected float screenYMax;
	
	protected float minSwipeDistance;
	
	// ***** SimpleGUIElement methods
	
	public override void init() {
		screenXMin = minRelX * Screen.width;
		screenXMax = maxRelX * Screen.width;
		
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		
		// Example: on a 1080-pixel-high screen this is 43.2 pixels.
		minSwipeDistance = 0.04f * Screen.height; // 4% of screen height to qualify as a swipe
		
		// Falls back to a container on this object.
		if( targetContainer == null) { 
			targetContainer = GetComponent<SimpleGUIContainer>();	
		}
		
		SimpleGUI.instance.addSwipeEventElement(this);
		
		// Other aspects keep the inspector posShown.
		if( SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3 ) {
			if( customShown43 == true) { 
				posShown = posShown43;
			}
		}
		else if( SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9 ) { 
			if( customShown169 == true) { 
				posShown = posShown169;
			}			
		}
		
	}
	
	/// <summary>
	/// Returns true only when the swipe is consumed.
	/// </summary>
	public override bool processSwipe(Vector2 posStart, Vector2 posEnd) {
		if( isInMyRect(posStart) == false) { 
			return false;	
		}
		
		if( Vector2.Distance(posStart, posEnd) < minSwipeDistance) {
			return false;
		}
		
		// A positive y change shows the container; zero or negative hides it.
		if( (posEnd - posStart).y > 0 ) { 
			moveToShownPos();
		}
		else { 
			moveToHiddenPos();	
		}
			
		return true;
	}
	
	public void moveToShownPos() { 
		// No new animation when already at the target position.
		if( targetContainer.relPos == posShown ) { 
			return;
		}
		
		targetContainer.animateToPositionGuiRelative( posShown, 0f, 0.5f );
		
	}
	
	public void moveToHiddenPos() { 
		if( targetContainer.relPos == posHidden ) { 
			return;	
		}
		
		targetContainer.animateToPositionGuiRelative( posHidden, 0f, 0.5f );
	}
	
	/// <summary>
	/// Edges count as inside; the Vector2 callers convert with z of 0.
	/// </summary>
	protected bool isInMyRect(Vector3 pos) {
		if( pos.x < screenXMin ) {
			return false;
		}
		if( pos.x > screenXMax ) {
			return false;
		}
		if( pos.y < screenYMin ) {
			return false;
		}
		if( pos.y > screenYMax ) {
			return false;
		}
		
		return true;
	}
	
}
