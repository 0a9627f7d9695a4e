/*
 * Runs a white fade through the game's GUI fader and uses its status callback to act midway. At
 * the half-fade status it stops any legacy animation on the main camera and moves the camera to a
 * named scene object's pose while the screen is covered. The event completes either at that
 * half-fade point or when the fade reports done, depending on waitForFullDuration; onUpdate does
 * nothing, so progress depends only on the callback.
 */
using UnityEngine;

public class EvtFade : CutSceneEvent
{
    //--------------------------------
    protected float duration;
    protected bool waitForFullDuration;
    protected float timeFinished;
    protected string camPosName;
    //--------------------------------
    public EvtFade()
    {
    }
    //--------------------------------
    public static EvtFade create(float duration, bool waitForFullDuration, string camPosName)
    {
        EvtFade evt = (EvtFade)ScriptableObject.CreateInstance(typeof(EvtFade));
        evt.duration = duration;
        evt.waitForFullDuration = waitForFullDuration;
        evt.camPosName = camPosName;
        return evt;
    }
    //--------------------------------
    protected void fadeStatus(int status)
    {
        if (status == GuiFader.STATUS_FADE1) //half fade stop camera animation and move main camera to the requested position
        {
            Animation a = CameraMgr.instance.camMain.GetComponent<Animation>();
            if (a != null)
            {
                // Stopping the camera's Animation first keeps it from overwriting the position set
                // below on later frames.
                a.Stop();
            }
            if (camPosName.isValid())
            {
                GameObject posGo = GameObject.Find(camPosName);
                if (posGo != null)
                {
                    CameraMgr.instance.camMain.transform.position = posGo.transform.position;
                    CameraMgr.instance.camMain.transform.rotation = posGo.transform.rotation;
                }
                else
                {
                    // Only a log is written; the event still completes, and the camera stays where
                    // the stopped animation left it.
                    Debug.Log("EvtFade could not find camera position");
                }
            }
            if (!waitForFullDuration)
            {
                setComplete();
            }
        }
        else if (status == GuiFader.STATUS_FADE_DONE)
        {
            if (waitForFullDuration)
            {
                setComplete();
            }
        }
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        // Completion is driven by fadeStatus, which the fader calls with its status values; the
        // fade runs from fully transparent to fully opaque white over duration.
        timeFinished = Time.time + duration;
        // white shows on top
        MyGameMgr.getInstance().getGuiFader().startFade(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), duration, true,fadeStatus);
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
    }
}
