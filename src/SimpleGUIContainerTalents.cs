/*
 * Adds controller navigation to a talent-screen container, moving between children by their
 * on-screen geometry rather than list order. processController tries up to four axes in turn and
 * then handles the press button. onNavDir finds the nearest child in the pressed direction, and
 * setNavElement either presses that child or moves the highlight onto it.
 */
using UnityEngine;

public class SimpleGUIContainerTalents : SimpleGUIContainer
{
    public InputHandler.ControllerInput controlAxis3;
    public InputHandler.ControllerInput controlAxis4;

    /// <summary>
    /// Each later axis is tried only when the earlier one returns false and the later axis is set.
    /// A NONE axis ends the chain even if later axes are set. Only axis 2 can be inverted.
    /// </summary>
    public override void processController()
    {
        if (controlAxis != InputHandler.ControllerInput.NONE)
        {
            if (processControllerAxis(controlAxis, false) == false)
            {
                if (controlAxis2 != InputHandler.ControllerInput.NONE)
                {
                    if (processControllerAxis(controlAxis2, invertControlAxis2) == false)
                    {
                        if (controlAxis3 != InputHandler.ControllerInput.NONE)
                        {
                            if (processControllerAxis(controlAxis3, false) == false)
                            {
                                if (controlAxis4 != InputHandler.ControllerInput.NONE)
                                {
                                    processControllerAxis(controlAxis4, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        // With selection enabled, the button presses the current selection; otherwise it presses
        // the navigation element, and only when controlNav is set.
        if (controlBtnPress != InputHandler.ControllerInput.NONE)
        {
            if (enableSelection == true)
            {
                if (InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
                {
                    simulatePressSelection();
                }
            }
            else
            {
                if (controlNav == true && InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
                {
                    simulatePressNav();
                }
            }
        }
    }

    /// <summary>
    /// With no current element it jumps to the default one. Otherwise it searches from the current
    /// element's center, and if nothing lies in that direction the current element stays.
    /// </summary>
    public override void onNavDir(GuiNavDir navDir)
    {
        Debug.Log("NavTalents: " + navDir);
        if (currentNavElem == null)
        {
            SimpleGUIElement defaultElem = getDefaultNavElement();
            if (defaultElem != null) setNavElement(defaultElem);
        }
        else
        {
            SimpleGUIElement elemFound = null;
            if (navDir == GuiNavDir.RIGHT)
            {
                elemFound = findElementAtDir(currentNavElem.r.getCenter(), Vector2.right);
                if (elemFound != null) setNavElement(elemFound);
            }
            else if (navDir == GuiNavDir.LEFT)
            {
                elemFound = findElementAtDir(currentNavElem.r.getCenter(), -Vector2.right);
                if (elemFound != null) setNavElement(elemFound);
            }
            else if (navDir == GuiNavDir.UP)
            {
                elemFound = findElementAtDir(currentNavElem.r.getCenter(), Vector2.up);
                if (elemFound != null) setNavElement(elemFound);
            }
            else if (navDir == GuiNavDir.DOWN)
            {
                elemFound = findElementAtDir(currentNavElem.r.getCenter(), -Vector2.up);
                if (elemFound != null) setNavElement(elemFound);
            }
        }
    }

    /// <summary>
    /// Among children other than the highlight quad, returns the one nearest to startPos whose
    /// offset along dir exceeds 0.6. With a unit dir, that is signed distance along the axis, while
    /// sideways offset is not limited. The current element has zero offset, so it is never chosen.
    /// For example, from (100,100) going right, a child at (300,110) has dot 200 and distance about
    /// 200.2.
    /// </summary>
    protected SimpleGUIElement findElementAtDir(Vector2 startPos, Vector2 dir)
    {
        float bestFitDist = 99999;
        SimpleGUIElement ret = null;

        for (int i = 0; i < listChildren.Count; i++)
        {
            if (listChildren[i] != quadHilight)
            {
                Vector2 diffVector = ((listChildren[i].r.getCenter()) - startPos);
                float dirDot = Vector2.Dot(diffVector, dir);
                if (dirDot > 0.6f)
                {
                    float dist = Vector2.Distance(startPos, listChildren[i].r.getCenter());
                    if (dist < bestFitDist)
                    {
                        bestFitDist = dist;
                        ret = listChildren[i];
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// A button is pressed instead of highlighted when controlNavPress is set. Otherwise the
    /// highlight copies the container's tag and goes to the element's center for CENTER anchors, or
    /// to its left x and top y for other anchors.
    /// </summary>
    protected override void setNavElement(SimpleGUIElement elem)
    {
        currentNavElem = elem;
        Debug.Log("Set nav element: " + elem.name + " data: " + elem.elemData1);
        if ((currentNavElem is SimpleButton) && controlNavPress)
        {
            ((SimpleButton)currentNavElem).simulatePress();
        }
        else if (quadHilight != null)
        {
            Debug.Log("Hilight element nav element: " + elem.name + " data: " + elem.elemData1);
            quadHilight.tag = gameObject.tag;
            elemHilighted = elem;
            if (elem.anchorPoint == AnchorPoint.CENTER)
            {
                quadHilight.setPositionScreenAbsolute(new Vector2(currentNavElem.r.getCenter().x, currentNavElem.r.getCenter().y));
            }
            else
            {
                quadHilight.setPositionScreenAbsolute(new Vector2(currentNavElem.r.getLowerLeft().x, currentNavElem.r.getUpperLeft().y));
            }
        }
    }

    /// <summary>
    /// Returns the first child in list order that is not the highlight quad, or null when there is
    /// none.
    /// </summary>
    protected override SimpleGUIElement getDefaultNavElement()
    {
        for (int i = 0; i < listChildren.Count; i++)
        {
            if (listChildren[i] != quadHilight) return listChildren[i];
        }
        return null;
    }
}
