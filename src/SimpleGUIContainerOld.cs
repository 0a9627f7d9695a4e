/*
 * Lays out child GUI elements in a vertical, horizontal or grid order, or leaves them where they
 * are. It can draw a background quad and a selection highlight quad, and it can scroll its content
 * under pointer drag. init converts the relative size to world units, creates the optional quads
 * and registers the container with SimpleGUI. layout is the central pass: it sorts and lays out
 * the children, arranges them by layoutMode, resizes the background and clears the selection. A
 * press starts the scrollContainer coroutine, drag deltas feed scrollY, and a release either
 * selects the child under the pointer or clears the selection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleGUIContainerOld")]
public class SimpleGUIContainerOld : SimpleGUIElement
{
    /// <summary>
    /// In FIXED mode, layout arranges nothing, so each child keeps the position its own layout gave
    /// it.
    /// </summary>
    public enum LayoutMode { VERTICAL, HORIZONTAL, GRID, FIXED }
	/// <summary>
	/// When set, a release farther than 5% of screen height from the press point counts as a scroll
	/// and clears the selection.
	/// </summary>
	public bool resetSelectionOnScroll = true;

    /// <summary>
    /// Size as a fraction of the screen; it sets the world size in init and the screen rect
    /// whenever autoResize is off.
    /// </summary>
    public Vector2 relSize;
    /// <summary>
    /// The inset from the container's top-left corner to its first child; with autoResize the
    /// merged child rect also grows by it.
    /// </summary>
    public float relBorder = 0.02f;
    /// <summary>
    /// The gap added between consecutive children, horizontally or vertically depending on the
    /// layout mode.
    /// </summary>
    public float relPadding = 0.02f;
    public bool showBackground;
    public Material matBackground;
    public bool clipContents;

    public LayoutMode layoutMode;
    public bool layoutAlignCenter;
    /// <summary>
    /// The number of columns per grid row. A row wraps when the column count reaches this value.
    /// Because the count is already 1 at its first check, a value below 1 never matches and every
    /// child stays on one row.
    /// </summary>
    public int gridSize = 2;

    /// <summary>
    /// When set, the screen rect is the union of the children's rects plus the border, and the
    /// background quad is resized to that rect.
    /// </summary>
    public bool autoResize;

    public bool scrollable;
    /// <summary>
    /// Multiplies the drag input before it is added to the scroll target.
    /// </summary>
    public float speed = 0.4f;
    /// <summary>
    /// Limits how much the scroll target may change in a single coroutine frame, in either
    /// direction.
    /// </summary>
    public float maxAcceleration = 0.1f;
    /// <summary>
    /// Scales how quickly the scroll position eases toward the target; the step is proportional to
    /// the remaining distance.
    /// </summary>
    public float followSpeed = 0.2f;
    /// <summary>
    /// The local direction in which the transform moves as the scroll position grows.
    /// </summary>
    public Vector3 translationVector = new Vector3(0, 1, 0);
    /// <summary>
    /// When set, each nonzero input is divided by the time since the previous nonzero input, so
    /// rapid repeated drags push further.
    /// </summary>
    public bool scrollWheelAcceleration = true;

    public bool enableSelection;
    public ContainerListener containerListener;
    public Material matHilight;

    protected Vector2 size;
    protected SimpleGUIElement selection;
    /// <summary>
    /// The clip rect handed to each child in onShow when clipContents is set.
    /// </summary>
    protected Vector4 myClipRect;

    protected SimpleQuad quadBg;
    protected SimpleQuad quadHilight;

    /// <summary>
    /// The press and release positions; their distance decides whether a release is a tap that
    /// selects or a scroll.
    /// </summary>
    protected Vector2 posActivated;
    protected Vector2 posReleased;

    /// <summary>
    /// The world-space height spanned by the vertically laid-out children; it is the upper bound
    /// for the scroll target.
    /// </summary>
    protected float layoutSizeY;
    /// <summary>
    /// Starts at the local position on press and moves 0.03 per pixel of vertical drag.
    /// </summary>
    protected Vector3 targetScrollPos;
    protected float timer;
    protected float translation;
    /// <summary>
    /// minY is the world Y of the first child's top after vertical layout, and maxY is that value
    /// plus layoutSizeY.
    /// </summary>
    public float minY;
    public float maxY;
    /// <summary>
    /// position is how far the transform has been translated along translationVector. target is the
    /// desired offset, clamped to the range 0 to layoutSizeY.
    /// </summary>
    protected float position;
    protected float target;
    protected float falloff;
    protected float input;
    protected bool scrollDone = false;
    protected bool grabbed = false;
    /// <summary>
    /// The latest drag delta as a fraction of screen height; scrollContainer reads it and resets it
    /// to zero each frame.
    /// </summary>
    protected float scrollY = 0;
    /// <summary>
    /// Holds the running scroll coroutine so a new press can stop it before starting another.
    /// </summary>
    protected Coroutine scrollRoutine;

    public override void init()
    {
        // Returning early on repeat calls keeps the background and highlight quads from being
        // created twice.
        if (initialized) return;

        base.init();

        // Converts relSize to screen pixels and then to world units; the background quad takes
        // this size.
        size = screenSizeToWorldSize(relToScreen(relSize));

        if (showBackground) createBackground();

        if (enableSelection) createHilight();

        // The second argument is true only when the container needs input for selection or
        // scrolling.
        if (enableSelection || scrollable)
        {
            SimpleGUI.instance.addElement(this, true);
        }
        else
        {
            SimpleGUI.instance.addElement(this, false);
        }
    }

    /// <summary>
    /// Builds a SimpleQuad on a new GameObject with the container's size, anchor and layer. It is
    /// parented under the container's transform so it follows the container's movement, including
    /// scroll translation.
    /// </summary>
    protected void createBackground()
    {
        GameObject go = new GameObject("ContainerBackground");
        quadBg = (SimpleQuad)go.AddComponent(typeof(SimpleQuad));
        quadBg.mat = matBackground;
        quadBg.size = size;
        quadBg.anchorPoint = anchorPoint;
        quadBg.guiLayer = guiLayer;
        quadBg.relPos = Vector2.zero;
        quadBg.useAutoLayout = false;
        go.transform.parent = myTransform;
        quadBg.init();
    }

    /// <summary>
    /// Runs only when a highlight material is set. The quad sits one layer above the container, and
    /// setSelection gives it its size and position.
    /// </summary>
    protected void createHilight()
    {
        if (matHilight != null)
        {
            GameObject go = new GameObject("ContainerHilight");
            quadHilight = (SimpleQuad)go.AddComponent(typeof(SimpleQuad));
            quadHilight.mat = matHilight;
            quadHilight.anchorPoint = anchorPoint;
            quadHilight.guiLayer = guiLayer + 1;
            quadHilight.relPos = Vector2.zero;
            quadHilight.useAutoLayout = false;
            go.transform.parent = myTransform;
            quadHilight.init();
        }
    }

    /// <summary>
    /// Children and the label are shown first, so onShow can apply clipping and layout can measure
    /// visible children. The show effect runs last, on the laid-out container.
    /// </summary>
    public override void show(bool immediate)
    {
        isEnabled = true;
        if (containerListener != null)
        {
        }

        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.show(immediate);
        }
        if (textLabel != null)
        {
            textLabel.show(immediate);
        }
        onShow();
        layout();
        calcScreenRect();
        if (effectShow != null) effectShow.execute(this);
    }

    /// <summary>
    /// Passes myClipRect to every child, but only when clipContents is set.
    /// </summary>
    public override void onShow()
    {
        if (clipContents) foreach (SimpleGUIElement elem in listChildren)
        {
            elem.setClipRect(myClipRect);
        }
    }

    /// <summary>
    /// With a hide effect and a hide that is not immediate, only the effect runs: children, the
    /// label and onHide are not hidden by this call.
    /// </summary>
    public override void hide(bool immediate)
    {
        isEnabled = false;
        if (containerListener != null)
        {
        }

        if (effectHide != null && !immediate)
        {
            effectHide.execute(this);
        }
        else
        {
            foreach (SimpleGUIElement elem in listChildren)
            {
                elem.hide(immediate);
            }
            if (textLabel != null)
            {
                textLabel.hide(immediate);
            }
            onHide();
        }
    }

    public override void onHide()
    {

    }


    #region animator
    /// <summary>
    /// The coroutine runs on this component, so it stops if the GameObject is deactivated or
    /// destroyed.
    /// </summary>
    public void animateToPositionGuiRelative2(Vector2 targetRelPos, float delayTime, float animTime)
    {
        StartCoroutine(AnimatePositionContainerGui(targetRelPos, delayTime, animTime));
    }

    /// <summary>
    /// First waits delayTime seconds of SimpleGUI's real delta time, then moves relPos toward the
    /// target for animTime seconds and re-lays out every frame.
    /// </summary>
    public IEnumerator AnimatePositionContainerGui(Vector2 targetRelPos, float delayTime, float animTime)
    {
        bool done = false;
        float currentTime = delayTime;

        while (!done)
        {
            // A delayTime of zero or less ends the wait at once, without yielding a frame.
            if (currentTime <= 0) done = true;
            else yield return null;
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;
        currentTime = 0;
        float t = 0;
        while (!done)
        {
            // At the first frame currentTime is 0, so t is 0 and relPos does not move yet.
            t = currentTime / animTime;
            if (t >= 1.0f)
            {
                t = 1.0f;
                done = true;
            }
            // The lerp starts from the current relPos, not the start value, so the motion eases
            // out. For example, with animTime 1, after 0.5 s relPos covers half of what still
            // remains. At t = 1 it lands exactly on the target.
            relPos = Vector2.Lerp(relPos, targetRelPos, t);
            currentTime += SimpleGUI.instance.timeDeltaReal;
            layout();
            yield return null;
        }
        layout();
    }
    #endregion


    public void sortElements()
    {
        // Insertion sort is stable, so children that compare equal keep their relative order.
        Util.InsertionSort<SimpleGUIElement>(listChildren, SimpleGUIElement.Compare);
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers that change it change the container's
    /// children.
    /// </summary>
    public List<SimpleGUIElement> getChildren()
    {
        return listChildren;
    }

    /// <summary>
    /// The container updates its own position first so children are placed against it. Children are
    /// sorted and laid out before arrangement because the layout modes read their rects. The screen
    /// rect is computed again afterward because with autoResize it depends on the children's new
    /// positions. The pass ends by clearing the selection.
    /// </summary>
    public override void layout()
    {
        updatePosition();
        sortElements();
        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.layout();
        }

        calcScreenRect();

        if (layoutMode == LayoutMode.VERTICAL) layoutVertical();
        else if (layoutMode == LayoutMode.HORIZONTAL) layoutHorizontal();
        else if (layoutMode == LayoutMode.GRID) layoutGrid();
        else if (layoutMode == LayoutMode.FIXED)
        {
            //NOP, layout based on preset positions
        }

        if (showBackground)
        {
            calcScreenRect();
            if (autoResize)
            {
                quadBg.setSize(screenSizeToWorldSize(r.getSize()));
            }
            quadBg.updatePosition();
        }

        if (enableSelection)
        {
            setSelection(-1);
        }
    }

    public override void calcScreenRect()
    {
        // With no children the rect collapses to zero at the origin, even when autoResize is off.
        if (listChildren.Count < 1)
        {
            r.Set(0, 0, 0, 0);
            return;
        }

        if (autoResize)
        {
            int c = 0;
            RectLL tmp;
            foreach (SimpleGUIElement elem in listChildren)
            {
                tmp = elem.r;
                if (c == 0)
                {
                    // The first child's rect seeds the union; RectLL.Set takes left, bottom, width
                    // and height.
                    r.Set(tmp.left, tmp.bottom, tmp.getWidth(), tmp.getHeight());
                }
                else
                {
                    r.merge(tmp);
                }
                c++;
            }
            Vector2 offset = getBorderScreenOffset();
            // The border offset's y is negative, so multiplying it by -2 turns both axes into a
            // positive growth of twice the border.
            r.expand(offset.x * 2, offset.y * -2);
        }
        else
        {
            // relPos is the upper-left corner, so the bottom edge is ul.y minus the height.
            Vector2 ul = guiToScreen(relPos);
            Vector2 wh = relToScreen(relSize);
            r.Set(ul.x, ul.y - wh.y, wh.x, wh.y);
        }
    }

    public Vector2 getBorderScreenOffset()
    {
        // The y component is negated because moving inward from the top edge means moving down the
        // screen.
        return relToScreen(new Vector2(relBorder, -relBorder));
    }

    public Vector2 getBorderRelOffset()
    {
        return new Vector2(relBorder, -relBorder);
    }

    /// <summary>
    /// Width and height are maximized separately, so they can come from different children.
    /// Children outside auto layout are ignored, and an empty list gives zero.
    /// </summary>
    protected virtual Vector2 getMaxDims()
    {
        Vector2 ret = Vector2.zero;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (elem.useAutoLayout == false) continue;
            if (elem.r.getWidth() > ret.x) ret.x = elem.r.getWidth();
            if (elem.r.getHeight() > ret.y) ret.y = elem.r.getHeight();
        }
        return ret;
    }

    /// <summary>
    /// Stacks auto-laid-out children downward from the inset top-left corner, so each child's top
    /// is the previous child's bottom minus the padding. It then records the stacked height for
    /// scrolling and resets the scroll target and position to zero.
    /// </summary>
    protected virtual void layoutVertical()
    {
        Vector2 pos = guiToScreen(getInheritedPos());
        pos += getBorderScreenOffset();
        float containerTopY = myTransform.position.y;

        Vector2 posOffset = relToScreen(new Vector2(0, -relPadding));
        Vector2 maxDims = getMaxDims();
        SimpleGUIElement firstElem = null;
        SimpleGUIElement lastElem = null;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (elem.useAutoLayout == false)
            {
                elem.updatePosition();
                continue;
            }

            Vector2 tmpPos = pos;

            // Centering shifts the child by half the difference between the widest child and this
            // one. For example, a widest child of 200 and a child of 120 gives a shift of 40.
            if (layoutAlignCenter) tmpPos.x += (maxDims.x * 0.5f) - (elem.r.getWidth() * 0.5f);
            elem.setPositionScreenAbsolute(tmpPos);
            elem.positionLabel();
            // The next child starts where this one's bottom edge ends.
            pos.y = elem.r.getLowerLeft().y;
            pos += posOffset;
            if (firstElem == null) firstElem = elem;
            lastElem = elem;
        }

        containerTopY = myTransform.position.y;
        if (firstElem != null) containerTopY = firstElem.getTransform().position.y;
        float containerBottomY = containerTopY;
        // The bottom is the last child's world top minus its world height.
        if (lastElem != null) containerBottomY = lastElem.getTransform().position.y - lastElem.getWorldSize().y;

        layoutSizeY = containerTopY - containerBottomY;
        target = 0;
        position = 0;
        minY = containerTopY;
        maxY = minY + layoutSizeY;
    }

    /// <summary>
    /// Places children left to right, each after the previous child's width plus the padding; all
    /// of them share the same top edge.
    /// </summary>
    protected virtual void layoutHorizontal()
    {
        Vector2 pos = guiToScreen(getInheritedPos());
        pos += getBorderScreenOffset();

        Vector2 posOffset = relToScreen(new Vector2(relPadding, 0));
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (elem.useAutoLayout == false)
            {
                elem.updatePosition();
                continue;
            }

            elem.setPositionScreenAbsolute(pos);
            pos.x += elem.r.getWidth();
            pos += posOffset;
        }
    }

    /// <summary>
    /// Places children row by row. After gridSize columns it returns to the left edge and drops by
    /// the tallest height so far plus the padding. maxElemHeight is never reset. For example, with
    /// gridSize 2 and heights 50, 30, 20 and 20, both wraps drop by 50.
    /// </summary>
    protected virtual void layoutGrid()
    {
        Vector2 pos = guiToScreen(getInheritedPos());
        pos += getBorderScreenOffset();
        float posLeftX = pos.x;
        Vector2 posOffsetX = relToScreen(new Vector2(relPadding, 0));
        Vector2 posOffsetY = relToScreen(new Vector2(0, -relPadding));

        float maxElemHeight = 0;
        int row = 0;
        int column = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (elem.useAutoLayout == false)
            {
                elem.updatePosition();
                continue;
            }

            elem.setPositionScreenAbsolute(pos);
            pos.x += elem.r.getWidth();
            maxElemHeight = Mathf.Max(elem.r.getHeight(), maxElemHeight);
            pos += posOffsetX;
            column++;
            if (column == gridSize)
            {
                column = 0;
                pos.y -= maxElemHeight;
                pos += posOffsetY;
                pos.x = posLeftX;
                row++;
            }
        }
    }

    /// <summary>
    /// A plain test against the screen rect; fingerId plays no part.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        if (r.Contains(pos)) return true;
        return false;
    }

    public override bool isContainer()
    {
        return true;
    }

    /// <summary>
    /// Unity destroys objects at the end of the frame, but the list is emptied at once and the
    /// selection is cleared.
    /// </summary>
    public void destroyContents()
    {
        foreach (SimpleGUIElement elem in listChildren)
        {
            Destroy(elem.gameObject);
        }
        listChildren.Clear();
        setSelection(-1);
    }

    /// <summary>
    /// Children are reparented to tNewParent rather than destroyed, and they can also be hidden
    /// immediately.
    /// </summary>
    public void clearChildren(bool hideChildren, Transform tNewParent)
    {
        selection = null;
        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.clearParent(tNewParent);
            if (hideChildren) elem.hide(true);
        }
        listChildren.Clear();
        setSelection(-1);
    }

    /// <summary>
    /// The index counts only auto-laid-out children, so 0 is the first child with useAutoLayout
    /// set. A negative or out-of-range index leaves selection null and hides the highlight. On a
    /// match, the highlight gets the width of the widest child and the selected child's height. It
    /// is placed at the container's inset left edge and at the child's top.
    /// </summary>
    public virtual void setSelection(int index)
    {
        if (quadHilight != null)
        {
            if (index < 0)
            {
                quadHilight.hide(true);
            }
            else
            {
                quadHilight.show(true);
            }
        }

        int c = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (elem.useAutoLayout == false) continue;

            if (c == index)
            {
                selection = elem;
                elem.calcScreenRect();
                if (quadHilight != null)
                {
                    Vector2 pos = guiToScreen(getInheritedPos());
                    pos += getBorderScreenOffset();
                    quadHilight.setSize(screenSizeToWorldSize(new Vector2(getMaxDims().x, elem.r.getSize().y)));
                    quadHilight.setPositionScreenAbsolute(new Vector2(pos.x, elem.r.getUpperLeft().y));
                }
                if (containerListener != null)
                {
                }
                return;
            }
            c++;
        }
        selection = null;
        if (containerListener != null)
        {
        }
        if (quadHilight != null)
        {
            quadHilight.hide(true);
        }
    }
    public SimpleGUIElement getSelection()
    {
        return selection;
    }

    public void setContainerListener(ContainerListener listener)
    {
        containerListener = listener;
    }

    public override bool processActivated(Vector2 pos, int fingerId)
    {
        // The press position is kept so processReleased can tell a tap from a drag.
        posActivated = pos;
        if (scrollable)
        {
            grabbed = true;
            targetScrollPos = myTransform.localPosition;
            // Stopping the previous routine first keeps only one scroll coroutine driving the
            // transform.
            if (scrollRoutine != null) StopCoroutine(scrollRoutine);
            scrollRoutine = StartCoroutine(scrollContainer());
        }
        // Always reports the press as handled.
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        targetScrollPos.y += posDelta.y * 0.03f;
        // Normalises the drag to screen height, so 54 px on a 1080 px screen gives 0.05. It is
        // overwritten, not accumulated, so only the last delta before the coroutine's next frame
        // counts.
        scrollY = (posDelta.y / Screen.height);

        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        if (scrollable)
        {
            // With grabbed cleared, scrollContainer ends once the position comes within 0.001 of
            // the target.
            grabbed = false;
            StopCoroutine("scrollContainer");
        }
        print("container deactivated");
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId)
    {
        posReleased = pos;

        if (enableSelection)
        {
            // A release within 5% of screen height of the press point is a tap. On a 1080 px
            // screen that is 54 px.
            if ((Vector2.Distance(posActivated, posReleased)) <= (Screen.height * 0.05f))
            {
                processSelect(pos);
            }
            else if (resetSelectionOnScroll)
            {
                setSelection(-1);
            }
        }

        if (scrollable)
        {
            grabbed = false;
            StopCoroutine("scrollContainer");
        }
        print("container released");
        return true;
    }

    /// <summary>
    /// Each child's rect is recalculated before the hit test. The index counts only auto-laid-out
    /// children, matching setSelection. A miss clears the selection.
    /// </summary>
    protected virtual void processSelect(Vector2 pos)
    {
        print("processSelect: " + gameObject.name);
        int c = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (elem.useAutoLayout == false) continue;

            elem.calcScreenRect();
            if (elem.r.Contains(pos))
            {
                setSelection(c);
                return;
            }
            c++;
        }
        setSelection(-1);
    }

    /// <summary>
    /// Each frame it consumes scrollY and moves the target by that input, clamped to plus or minus
    /// maxAcceleration. The target is then clamped to the range 0 to layoutSizeY. The transform
    /// steps toward the target by deltaTime times the remaining distance times followSpeed, which
    /// gives an exponential ease. For example, a distance of 2 with followSpeed 0.2 and a delta of
    /// 0.02 moves 0.008.
    /// </summary>
    protected IEnumerator scrollContainer()
    {
        scrollDone = false;
        scrollY = 0;
        timer = 0;
        while (!scrollDone)
        {
            timer += SimpleGUI.instance.timeDeltaReal;

            input = scrollY;
            scrollY = 0;

            if (scrollWheelAcceleration)
            {
                if (input != 0)
                {
                    // For example, an input of 0.05 with timer 0.02 gives 0.05 / 6 * 0.4, about
                    // 0.0033, which is well inside the clamp. The timer then restarts from zero.
                    target += Mathf.Clamp(input / (timer * 300) * speed, maxAcceleration * (-1), maxAcceleration);
                    timer = 0;
                }
            }
            else
            {
                target += Mathf.Clamp(input * speed, maxAcceleration * (-1), maxAcceleration);
            }

            if (target > layoutSizeY)
            {
                target = layoutSizeY;
            }
            else if (target < 0)
            {
                target = 0;
            }

            falloff = Mathf.Abs(position - target);
            translation = SimpleGUI.instance.timeDeltaReal * falloff * followSpeed;

            // The 0.001 dead zone stops endless tiny steps around the target.
            if (position + 0.001f < target)
            {
                myTransform.Translate(translationVector * translation);
                position += translation;
            }
            else if (position - 0.001f > target)
            {
                myTransform.Translate(translationVector * translation * (-1));
                position -= translation;
            }
            else if (grabbed == false)
            {
                scrollDone = true;
            }
            else if (isEnabled == false)
            {
                scrollDone = true;
            }

            yield return null;
        }
    }
}
