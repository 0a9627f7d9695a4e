/*
 * Shows floating status text (damage numbers, combat results and other messages) at an actor's
 * position, using text elements drawn from the attached container's GUI pool. Start registers the
 * panel as the container's listener, so preShowContents resets the pool each time the container
 * shows. Each message takes a pooled text, sets its text and colour, and picks a world position. A
 * coroutine then moves, scales and fades the text for 1.5 seconds before returning it to the
 * object pool. A static offset shared by all messages staggers them vertically in first-person
 * mode.
 */
using UnityEngine;
using System.Collections;
using System;

public class GamePanel : MonoBehaviour, ContainerListener
{
    /// <summary>
    /// Grows by 0.1 per first-person message and wraps back to 0 once it passes 0.3, so
    /// close-together messages sit at different heights.
    /// </summary>
    protected static float nextStatusOffset = 0;

    public static GamePanel instance = null;

    void Awake()
    {
        instance = this;
    }

    private SimpleGUIContainer myContainer;

    void Start()
    {
        myContainer = (SimpleGUIContainer) GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null)
        {
            myContainer.setContainerListener(this);
        }
    }

    public void preShowContents(SimpleGUIContainer container)
    {
        myContainer.resetGuiPool(false);
    }

    public void preHideContents(SimpleGUIContainer container)
    {
    }

    public void selectionChanged(SimpleGUIContainer container)
    {
    }

    public void postShowContents(SimpleGUIContainer container)
    {
    }

    public void showStatusMsg(GameActor actor, CombatEvent.CombatResult combatResult, Color c)
    {
        String msg = combatResult.ToString();
        showStatusMsg(actor, msg, c, true);
    }

    public void showStatusMsg(GameActor actor, String msg, Color c)
    {
        showStatusMsg(actor, msg, c, true);
    }

    public void showStatusMsgDamage(GameActor actor, int damage)
    {
        if (actor.isPlayer())
        {
            showStatusMsg(actor, damage.ToString(), Color.red, true);
        }
        else
        {
            showStatusMsg(actor, damage.ToString(), Color.yellow, true);
        }
    }

    public void showStatusMsg(GameActor actor, String msg, Color c, bool scrollUp)
    {
        // Visibility follows the container's state, so messages created while the panel is
        // disabled stay hidden but still run their timer and go back to the pool.
        SimpleText txt = (SimpleText) myContainer.getGuiPoolElement();
        txt.setText(msg);
        txt.setTextColor(c);
        txt.setTextAlpha(1f);
        if (myContainer.isEnabled)
        {
            txt.show(true);
        }
        else
        {
            txt.hide(true);
        }

        Vector3 pos = Vector3.zero;
        // Outside first-person mode there is no stagger; the text starts at the controller's
        // centre.
        if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First)
        {
            if (actor == PlayerInterface.instance.currentActor)
            {
                // The current actor's text goes 2 units along the camera's forward direction and
                // 0.2 up, plus the stagger.
                pos = CameraMgr.instance.tCamMain.position + CameraMgr.instance.tCamMain.forward*2f + ( 0.2f + nextStatusOffset ) * Vector3.up;
            }
            else
            {
                pos = actor.myTransform.position + actor.getCharacterController().center
                  + (nextStatusOffset) * Vector3.up;
            }
            nextStatusOffset += 0.10f;
            if (nextStatusOffset > 0.30f)
            {
                nextStatusOffset = 0f;
            }
        }
        else
        {
            pos = actor.myTransform.position + actor.getCharacterController().center;
        }
        // From here the coroutine owns txt until it returns it to the pool.
        StartCoroutine(updateStatusText(pos, txt, scrollUp));
    }


    protected IEnumerator updateStatusText(Vector3 worldPos, SimpleText txt, bool scrollUp)
    {
        bool done = false;
        float timeElapsed = 0f;
        float duration = 1.5f;
        float alpha = 1f;

        Vector3 offset = Vector3.zero;
        // Making y non-negative keeps the random drift level or upward, and speedFactor varies its
        // speed by up to 10 percent.
        Vector3 scrollDir = UnityEngine.Random.insideUnitSphere;
        float speedFactor = UnityEngine.Random.Range(0.90f, 1.10f);
        scrollDir.y = Mathf.Abs(scrollDir.y);

        while (!done)
        {
            float t = timeElapsed / duration;
            if (t >= 1f)
            {
                t = 1f;
                done = true;
            }
            else
            {
                if (txt.isEnabled)
                {
                    Vector3 screenPos = CameraMgr.instance.camMain.WorldToScreenPoint(worldPos + offset);
                    Vector2 screenRel = txt.screenToGui(screenPos);
                    txt.setPositionGuiRelative(screenRel);

                    // After the halfway point (0.75 s), alpha eases toward 0 by a 2*delta fraction
                    // per frame. For example, a delta of 0.02 multiplies it by 0.96, so alpha is
                    // not exactly 0 when the loop ends.
                    if (t >= 0.5f)
                    {
                        alpha = Mathf.Lerp(alpha, 0f, SimpleGUI.instance.timeDeltaReal * 2f);
                    }
                    // Scale grows linearly from 0.1 to 1.2 across the duration.
                    txt.transform.localScale = Vector3.Lerp(Vector3.one * 0.1f, Vector3.one * 1.2f, t);
                    txt.setTextAlpha(alpha);

                    if (scrollUp)
                    {
                        if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First)
                        {
                            offset += Vector3.up * 0.100f * SimpleGUI.instance.timeDeltaReal ;
                        }
                        else
                        {
                            offset += scrollDir*speedFactor * SimpleGUI.instance.timeDeltaReal;
                        }
                    }
                }
            }
            // When t reaches 1, the loop exits on the following iteration, after one more frame
            // has been yielded.
            timeElapsed += SimpleGUI.instance.timeDeltaReal;
            yield return null;
        }
        ObjectPoolMgr.instance.returnObject(txt.gameObject);
    }
}
