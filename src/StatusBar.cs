using UnityEngine;
using System.Collections;

public class StatusBar : MonoBehaviour {

    public bool isLeftToRight;
    public SimpleQuad quadBackground;
    /// <summary>
    /// Bar scale runs linearly from offsetZero at 0% to offsetFull at 100%.
    /// </summary>
    public float offsetZero; //position this indicator should be at when it is 0%
    public float offsetFull = 1;
    public float showDuration = 5;

    protected bool visible;
    protected SimpleQuad quad;
    protected int displayedPercent;
    protected float total;
    protected Vector2 meshScale;
    protected float timeNextHide;
    public int varPercent; //ONLY variables the decendants use to specify the value that they use to determine percent (via overriding the getPercent function)
    private bool increase;

    /// <summary>
    /// Restarts the update coroutine on each enable; both the target and the displayed value start
    /// at 100.
    /// </summary>
    void OnEnable() {
        quad = (SimpleQuad) GetComponent(typeof(SimpleQuad));
        total = offsetFull - offsetZero;
        varPercent = 100;
        displayedPercent = 100;
		
		StartCoroutine(doUpdateStatus());
    }

    public SimpleQuad getQuad() {
        return quad;
    }

    /**
     * override this to create your own status bar
     */
    public virtual int getPercent() {
        return 100;
    }
	
	/// <summary>
	/// Setting the displayed value to 0 makes the bar animate up to the real value.
	/// </summary>
	public void forceReset() {
		displayedPercent = 0;
	}

    /// <summary>
    /// Moves 5% per frame toward the target, e.g. 40 to 100 takes 12 frames; when idle it polls
    /// every 0.5 seconds.
    /// </summary>
    protected IEnumerator doUpdateStatus() {		
		yield return null; //initial wait for one frame to let the creature's status be computed gui a moment			
		visible = true;
		while (true) {
            if (quad.isEnabled) {
                varPercent = getPercent();
                if (varPercent < 0) {
                    varPercent = 0;
                } else if (varPercent > 100) {
                    varPercent = 100;
                }
                if (varPercent != displayedPercent) {
                    if (varPercent > displayedPercent) {
                        displayedPercent += 5;
                        if (displayedPercent > varPercent) {
                            displayedPercent = varPercent;
                        }
                    } else {
                        displayedPercent -= 5;
                        if (displayedPercent < varPercent) {
                            displayedPercent = varPercent;
                        }
                    }
                    meshScale.y = 1;
                    float t = displayedPercent * 0.01f;
                    // E.g. offsetZero 0.1, offsetFull 1 and 50% give a scale of 0.1 + 0.5 * 0.9 =
                    // 0.55.
                    meshScale.x = offsetZero + (t * total);
                    if (isLeftToRight) {
                        quad.meshScaleParametricLeftToRight(meshScale);
                    } else {
                        quad.meshScaleParametric(meshScale);
                    }
                    yield return null; //wait for a frame to do the next health percent increment if fast updating
                } else {
                    yield return new WaitForSeconds(0.5f);
                }
            } else {
                yield return null; //wait for a frame to do the next health percent increment if not enabled -- hope for become enabled
            }
        }
    }
	
	/// <summary>
	/// Jumps straight to the target value with no animation.
	/// </summary>
	public void updateStatusImmediate() {
        varPercent = getPercent();
        if (varPercent < 0) {
            varPercent = 0;
        }
        if (varPercent > 100) {
            varPercent = 100;
        }
        displayedPercent = varPercent;
        meshScale.y = 1;
        float t = displayedPercent * 0.01f;
        meshScale.x = offsetZero + (t * total);
        if (isLeftToRight) {
            quad.meshScaleParametricLeftToRight(meshScale);
        } else {
            quad.meshScaleParametric(meshScale);
        }
	}

    /// <summary>
    /// Test source that bounces the value between 0 and 100 one step per call.
    /// </summary>
    protected int getTestPercent() {
        if (increase) {
            if (varPercent < 100) {
                return varPercent + 1;
            } else {
                increase = false;
                return varPercent;
            }
        } else {
            if (varPercent > 0) {
                return varPercent - 1;
            } else {
                increase = true;
                return varPercent;
            }
        }
    }
	
}
