/*
 * Runs a single-instance message panel. showInfoMessage sets the title and text and shows every
 * element tagged "GuiInfo", plus the OK button when asked; an OK event hides them again. It also
 * moves a highlight quad and can flash it between white and red until the quad is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfoPanel : SimpleEventHandler
{
    public static InfoPanel instance;
    public SimpleText txt;
    public SimpleGUIElement elemTitle;
    public SimpleGUIElement elemBtnOK;
    public SimpleQuad hilightQuad;

    void Start()
    {
        // instance is only set once Start runs, so earlier callers do not see this panel.
        instance = this;
    }

    public override void onEvent(SimpleGUIElement elem)
    {
        // Only the element whose elemData1 is "OK" closes the panel.
        if (elem.elemData1 == "OK")
        {
            hideInfoMessage();
        }
    }

    public void showInfoMessage(string title, string s)
    {
        showInfoMessage(title, s, true);
    }

    public void showInfoMessage(string title, string s, bool showOK)
    {
        elemTitle.setLabelText(title);
        txt.setText(s);
        SimpleGUI.instance.showElementsWithTag("GuiInfo");
        if (showOK)
        {
            elemBtnOK.show(false);
        }
    }

    public void hideInfoMessage()
    {
        // txt.isEnabled serves as the panel's visible state here and in isShown.
        if (txt.isEnabled)
        {
            SimpleGUI.instance.hideElementsWithTag("GuiInfo");
        }
        elemBtnOK.hide(false);
    }

    public bool isShown()
    {
        if (txt.isEnabled)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void showHilight(Vector2 relPos, bool flash)
    {
        hilightQuad.setPositionGuiRelative(relPos);
        if (flash)
        {
            print("*********running coroutine do Flash");
            // Starting the coroutine by its name string allows stopping it by name, and the string
            // has to match the method.
            StartCoroutine("doFlash");
        }
    }

    public void hideHilight()
    {
        // The quad is moved to (-1, -1) in GUI-relative coordinates instead of being hidden.
        hilightQuad.setPositionGuiRelative(new Vector2(-1, -1));
    }

    protected IEnumerator doFlash()
    {
        // Realtime waits and realtimeSinceStartup keep the flash running even when Time.timeScale
        // is 0.
        yield return new WaitForSecondsRealtime(1);
        print("***********running doFlash");
        bool done = false;
        while (!done)
        {
            if (!hilightQuad.isEnabled)
            {
                print("flash is done, hilight is not enabled");
                done = true;
                yield return null;
            }
            else
            {
                // PingPong over a length of 1 swings the blend between 0 and 1 each second, e.g.
                // time 2.25 gives 0.25, mostly white.
                hilightQuad.setColor(Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.realtimeSinceStartup, 1)));
                hilightQuad.updateMesh();
                yield return null;
            }
        }
    }
}
