/*
 * One cut scene step. By default onActivate marks the step complete at once; derived events
 * override the hooks and call setComplete when they finish.
 */
using UnityEngine;

public class CutSceneEvent : ScriptableObject
{
    protected bool isCompleted;

    //--------- Creation ---------

    public static CutSceneEvent fromTypeName(string s)
    {
        // CreateInstance takes a ScriptableObject class name; the cast throws if that class is not
        // a CutSceneEvent.
        return (CutSceneEvent)ScriptableObject.CreateInstance(s);
    }

    //--------- Main Logic ---------

    public bool isComplete()
    {
        return isCompleted;
    }

    public virtual void onActivate(CutScene cs)
    {
        setComplete();
    }

    public virtual void onUpdate(CutScene cs)
    {
    }

    public virtual void onDeactivate(CutScene cs)
    {
    }

    public virtual void onContinue(CutScene cs)
    {
    }

    public virtual void onSkip(CutScene cs)
    {
    }

    protected void setComplete()
    {
        isCompleted = true;
    }
}
