/*
 * A container that steps its selection one child at a time, from swipes or a controller axis, and
 * then scrolls itself toward that child. Pressing arms swipe tracking; drag deltas accumulate
 * until they pass a share of the screen along the layout axis, which moves the selection by one
 * and clears the sum, so one long drag can step several times. zoomToSelection turns the selected
 * child's local position into a scroll target and either jumps there or runs scrollContainer to
 * ease toward it. Deactivation disarms tracking, release also clears the sum, and init and layout
 * both reset the selection to the first child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleGUISwipeContainer")]
public class SimpleGUISwipeContainer : SimpleGUIContainer {
    /// <summary>
    /// moved to the selected child's screen position as its highlight
    /// </summary>
    public SimpleGUIElement elemSelectHilight;
    /// <summary>
    /// When true, zoomToSelection snaps to the target and plays any attached AudioSource that is
    /// not already playing, instead of running the easing coroutine.
    /// </summary>
    public bool instantScroll = false;

    protected Vector3 startPos;
    /// <summary>
    /// Selection index that swipe steps are measured from; it is captured on press and reread after
    /// each step.
    /// </summary>
    protected int lastIndex;

    public override void init() {
        // Repeated calls do nothing once initialized.
        if (initialized) {
            return;
        }

        base.init();
        size = screenSizeToWorldSize(relToScreen(relSize));
        if (showBackground) {
            createBackground();
        }

        if (enableSelection || scrollable)
            SimpleGUI.instance.addElement(this, true);
        else SimpleGUI.instance.addElement(this, false);
        setSelection(0);
    }

    /// <summary>
    /// Re/Layout the container
    /// </summary>
    public override void layout() {
        // Ends any running scrollContainer loop at its next check, so it stops moving the
        // transform once layout repositions it.
        scrollDone = true;
        updatePosition();

        sortElements();
        foreach (SimpleGUIElement elem in listChildren) {
            elem.layout();
        }

        calcScreenRect();
        if (layoutMode == LayoutMode.VERTICAL) {
            layoutVertical();
        } else if (layoutMode == LayoutMode.HORIZONTAL) {
            layoutHorizontal();
        } else if (layoutMode == LayoutMode.GRID) {
            layoutGrid();
        } else if (layoutMode == LayoutMode.FIXED) {
        }

        if (showBackground) {
            calcScreenRect();
            if (autoResize) {
                quadBg.setSize(screenSizeToWorldSize(r.getSize()));
            }
            quadBg.updatePosition();
        }

        setSelection(0);
    }

    /// <summary>
    /// Uses the same auto-layout-only counting as setSelection; returns null for negative or
    /// too-large indices, which is how swipes detect the ends of the list.
    /// </summary>
    protected SimpleGUIElement getElemAtIndex(int index) {
        int curIndex = 0;

        foreach (SimpleGUIElement elem in listChildren) {
            if (elem.useAutoLayout == false)
                continue;

            if (curIndex == index) {
                return elem;
            }

            curIndex++;
        }

        return null;
    }

    /// <summary>
    /// Swipe tracking is armed only between a press on a scrollable container and its release or
    /// deactivation.
    /// </summary>
    protected bool readyForSwipe = false;
    protected Vector2 totalPosDelta = Vector2.zero;

    public override bool processActivated(Vector2 pos, int fingerId) {
        posActivated = pos;
        if (scrollable) {
            grabbed = true;
            readyForSwipe = true;
            totalPosDelta = Vector2.zero;
            targetScrollPos = myTransform.localPosition;

            lastIndex = getSelectionIndex();
        }

        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        if (readyForSwipe == false) { return true; }

        totalPosDelta += posDelta;

        if (layoutMode == LayoutMode.VERTICAL) {
            // Vertical threshold is 12% of screen height, e.g. 129.6 pixels on a 1080-pixel
            // screen; an upward drag steps to the next child, a downward one to the previous.
            if (totalPosDelta.y > 0.12f * Screen.height) {
                if (getElemAtIndex(lastIndex + 1) != null) {
                    setSelection(lastIndex + 1);
                    lastIndex = getSelectionIndex();
                    zoomToSelection();
                }
                // The sum is cleared even when no neighbour exists, so past the last child a fresh
                // full threshold is needed before anything happens.
                totalPosDelta = Vector2.zero;
            } else if (totalPosDelta.y < -0.12f * Screen.height) {
                if (getElemAtIndex(lastIndex - 1) != null) {
                    setSelection(lastIndex - 1);
                    lastIndex = getSelectionIndex();
                    zoomToSelection();
                }
                totalPosDelta = Vector2.zero;
            }

        } else if (layoutMode == LayoutMode.HORIZONTAL) {
            // Horizontal threshold is 7% of screen width, e.g. 134.4 pixels on a 1920-pixel
            // screen; a rightward drag steps to the previous child and a leftward drag to the
            // next.
            if (totalPosDelta.x > 0.07f * Screen.width) {
                if (getElemAtIndex(lastIndex - 1) != null) {
                    setSelection(lastIndex - 1);
                    lastIndex = getSelectionIndex();
                    zoomToSelection();
                }
                totalPosDelta = Vector2.zero;
            } else if (totalPosDelta.x < -0.07f * Screen.width) {
                if (getElemAtIndex(lastIndex + 1) != null) {
                    setSelection(lastIndex + 1);
                    lastIndex = getSelectionIndex();
                    zoomToSelection();
                }
                totalPosDelta = Vector2.zero;
            }

        }

        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {
        if (scrollable) {
            grabbed = false;
            readyForSwipe = false;
        }
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        posReleased = pos;
        grabbed = false;
        readyForSwipe = false;
        totalPosDelta = Vector2.zero;

        return true;
    }

    /// <summary>
    /// Each frame lerps by timeDeltaReal * 5 of the remaining distance, e.g. about 0.083 at 60 fps,
    /// stopping once within 0.01 units on the layout axis; the target and the other axes are fixed
    /// when the routine starts. In other layout modes it finishes at once with scrollDone left
    /// false.
    /// </summary>
    protected override IEnumerator scrollContainer() {
        scrollDone = false;

        if (layoutMode == LayoutMode.VERTICAL) {
            Vector3 targetPos = new Vector3(myTransform.localPosition.x, targetScrollPos.y, myTransform.localPosition.z);
            while (!scrollDone) {
                float yDiff = targetPos.y - myTransform.localPosition.y;
                if (Mathf.Abs(yDiff) < 0.01f) {
                    scrollDone = true;
                }

                myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, SimpleGUI.instance.timeDeltaReal * 5.0f);
                yield return null;
            }
        } else if (layoutMode == LayoutMode.HORIZONTAL) {
            Vector3 targetPos = new Vector3(targetScrollPos.x, myTransform.localPosition.y, myTransform.localPosition.z);
            while (!scrollDone) {
                float xDiff = targetPos.x - myTransform.localPosition.x;
                if (Mathf.Abs(xDiff) < 0.01f) {
                    scrollDone = true;
                }

                myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, SimpleGUI.instance.timeDeltaReal * 5.0f);
                yield return null;
            }
        }
        print("Scroll container done");
    }

    /// <summary>
    /// Stopped by name first so only one easing routine runs at a time.
    /// </summary>
    protected void zoomToSelection() {
        StopCoroutine("scrollContainer");

        if (getSelection() != null) {
            if (layoutMode == LayoutMode.VERTICAL) {
                // Offsets the container by the child's local position, e.g. layoutStartY 2 and
                // child local y -3 give target y 5; with no selection the old target is kept.
                targetScrollPos.y = layoutStartY - getSelection().transform.localPosition.y;
            } else if (layoutMode == LayoutMode.HORIZONTAL) {
                targetScrollPos.x = layoutStartX - getSelection().transform.localPosition.x;
            }
        }

        if (instantScroll) {
            if (layoutMode == LayoutMode.VERTICAL) {
                myTransform.localPosition = new Vector3(myTransform.localPosition.x, targetScrollPos.y, myTransform.localPosition.z);
            } else {

                myTransform.localPosition = new Vector3(targetScrollPos.x, myTransform.localPosition.y, myTransform.localPosition.z);
            }

            if (GetComponent<AudioSource>() != null && GetComponent<AudioSource>().isPlaying == false) {
                GetComponent<AudioSource>().Play();
            }
        } else {
            StartCoroutine("scrollContainer");
        }
    }

    protected override void onSelectionChangedInternal() {
        // Moves the highlight element to the selected child's current screen position; does
        // nothing without a highlight or a selection.
        if (elemSelectHilight == null)
            return;

        if (getSelection() != null) {
            print("hilighting selection");

            elemSelectHilight.setPositionScreenAbsolute(getSelection().getCurrentScreenPos());
        }
    }

    /// <summary>
    /// Process controller axis input
    /// </summary>
    /// <param name="axis">int code for axis</param>
    /// <param name="invertAxis">if true, reverse the controller axis's implied direction</param>
    /// <returns>true if the container consumed the input</returns>
    public override bool processControllerAxis(InputHandler.ControllerInput axis, bool invertAxis) {
        // Cleared first, so the method returns false when the axis is NONE, selection is disabled,
        // or the axis reads 0.
        axisInput = false;
        if (axis != InputHandler.ControllerInput.NONE && enableSelection) {
            int val = InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval();
            if (invertAxis) {
                val *= -1;
            }

            // A reading of +1 steps back in vertical and grid layouts and forward otherwise; -1
            // does the reverse, and each step scrolls to the new selection.
            if (val == 1) {
                axisInput = true;
                if (layoutMode == LayoutMode.VERTICAL) {
                    prevSelection();
                    zoomToSelection();
                } else if (layoutMode == LayoutMode.GRID) {
                    prevSelection();
                    zoomToSelection();
                } else {
                    nextSelection();
                    zoomToSelection();
                }
            } else if (val == -1) {
                axisInput = true;
                if (layoutMode == LayoutMode.VERTICAL) {
                    nextSelection();
                    zoomToSelection();
                } else if (layoutMode == LayoutMode.GRID) {
                    nextSelection();
                    zoomToSelection();
                } else {
                    prevSelection();
                    zoomToSelection();
                }
            } else {
                axisInput = false;
            }
        }

        return axisInput;
    }
}
