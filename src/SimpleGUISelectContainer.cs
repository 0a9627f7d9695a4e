/*
 * A container whose selection follows position: while a drag continues, the first auto-laid-out
 * child whose screen-rect centre lies inside the separate elemSelectRegion element becomes the
 * selection. Selecting puts the chosen child on guiLayerSelected and every other auto-laid-out
 * child on guiLayerUnselected, then sizes and places quadHilight over it and notifies any
 * listener. Dragging shifts the scroll target along the layout axis, while a scroll coroutine
 * started on activation moves the container.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleGUISelectContainer")]
public class SimpleGUISelectContainer : SimpleGUIContainer {
    /// <summary>
    /// one dimensional bounding elem used for selection
    /// </summary>
    public SimpleGUIElement elemSelectRegion;
    /// <summary>
    /// GUI layer for selected elements
    /// </summary>
    public int guiLayerSelected = 2;
    /// <summary>
    /// GUI layer for unselected elements
    /// </summary>
    public int guiLayerUnselected = 1;

    /// <summary>
    /// Re/Layout the container
    /// </summary>
    public override void layout() {

        updatePosition();
        sortElements();
        foreach (SimpleGUIElement elem in listChildren) {
            elem.layout();
        }

        // The rect is computed before arranging and again below, so the background is sized from
        // the rect the arrangement produced.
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
        // Every relayout resets the selection to the first auto-laid-out child.
        if (enableSelection) {
            setSelection(0);
        }
    }

    /// <summary>
    /// Hit testing uses only this container's own screen rect; fingerId plays no part.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId) {
        if (r.Contains(pos)) {
            return true;
        }
        return false;
    }

    public override bool processActivated(Vector2 pos, int fingerId) {
        posActivated = pos;
        if (scrollable) {
            grabbed = true;
            targetScrollPos = myTransform.localPosition;
            // The previous scroll routine is stopped before a new one starts, so repeated presses
            // never leave two running.
            if (scrollRoutine != null) StopCoroutine(scrollRoutine);
            scrollRoutine = StartCoroutine(scrollContainer());
        }

        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        // Screen-pixel drag is scaled by 0.03 into the scroll target on the layout axis, e.g. a
        // 100-pixel drag moves the target 3 units.
        if (layoutMode == LayoutMode.VERTICAL) {
            targetScrollPos.y += posDelta.y * 0.03f;
        } else if (layoutMode == LayoutMode.HORIZONTAL) {
            targetScrollPos.x += posDelta.x * 0.03f;
        }

        // Stored as a fraction of the screen, e.g. 54 pixels on a 1080-pixel-high screen gives
        // 0.05.
        scrollY = posDelta.y / Screen.height;
        scrollX = posDelta.x / Screen.width;


        // Selection is rechecked on every drag step, so it tracks whatever scrolls into the select
        // region.
        processSelect(pos);
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {
        if (scrollable) {
            grabbed = false;
            StopCoroutine("scrollContainer");
        }

        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        posReleased = pos;

        if (scrollable) {
            grabbed = false;
            StopCoroutine("scrollContainer");
        }

        return true;
    }

    /// <summary>
    /// Select element at index
    /// </summary>
    /// <param name="index">index of element.  -1 for none</param>
    public override void setSelection(int index) {
        // Highlight visibility is set from the index sign alone; an out-of-range positive index is
        // hidden again further down.
        if (quadHilight != null) {
            if (index < 0) {
                quadHilight.hide(true);
            } else {
                quadHilight.show(true);
            }
        }

        // Counts only children with useAutoLayout, so the index refers to position among
        // auto-laid-out children, not within listChildren.
        int curIndex = 0;

        selection = null;
        foreach (SimpleGUIElement elem in listChildren) {
            if (elem.useAutoLayout == false)
                continue;

            if (curIndex == index) {
                selection = elem;
                elem.setGuiLayer(guiLayerSelected);
                elem.calcScreenRect();
                if (quadHilight != null) {
                    // The highlight spans the widest child at the selected child's height,
                    // aligned to that child's top edge.
                    Vector2 pos = guiToScreen(getInheritedPos());
                    pos += getBorderScreenOffset();
                    quadHilight.setSize(screenSizeToWorldSize(new Vector2(getMaxDims().x, elem.r.getSize().y)));
                    quadHilight.setPositionScreenAbsolute(new Vector2(pos.x, elem.r.getUpperLeft().y));
                }
                if (containerListener != null) {
                    containerListener.selectionChanged(this);
                }
            } else {
                elem.setGuiLayer(guiLayerUnselected);
            }

            curIndex++;
        }

        // No child matched, for a negative or too-large index: the listener still hears of the
        // change, with a null selection.
        if (selection == null) {
            if (containerListener != null) {
                containerListener.selectionChanged(this);
            }
            if (quadHilight != null) {
                quadHilight.hide(true);
            }
        }
    }

    /// <summary>
    /// Stops at the first child whose centre is inside the region; if none is, the current
    /// selection stays, and an already selected child triggers nothing.
    /// </summary>
    protected override void processSelect(Vector2 pos) {
        int curIndex = 0;
        elemSelectRegion.calcScreenRect();

        foreach (SimpleGUIElement elem in listChildren) {
            if (elem.useAutoLayout == false) {
                continue;
            }

            elem.calcScreenRect();
            if (elemSelectRegion.r.Contains(elem.r.getCenter())) {
                if (elem != selection) {
                    setSelection(curIndex);
                    print("selected: " + curIndex);
                }

                return;
            }

            curIndex++;
        }
    }

}
