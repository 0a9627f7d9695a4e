/*
 * Cross-fades an Animator to a named state, either now or after a delay scheduled through the game
 * manager, and completes at once without waiting for the transition. The target is a given
 * GameObject, or it is found in runCrossFade by name, with the main actor used when no name is
 * set. The Animator comes from the actor's game model when that is requested and available, and
 * otherwise from the object itself.
 */
using UnityEngine;

public class EvtCrossFade : CutSceneEvent
{
    //--------------------------------
    protected GameObject objToAnimate;
    protected string actorNameToAnimate;
    protected string stateName;
    protected bool useGameModelIfFound;
    protected float delay;

    //--------------------------------
    public EvtCrossFade()
    {
    }
    //--------------------------------
    public static EvtCrossFade create(string stateName, GameObject objToAnimate, bool useGameModelIfFound, float delay)
    {
        EvtCrossFade evt = (EvtCrossFade)ScriptableObject.CreateInstance(typeof(EvtCrossFade));
        evt.objToAnimate = objToAnimate;
        evt.stateName = stateName;
        evt.useGameModelIfFound = useGameModelIfFound;
        evt.delay = delay;
        return evt;
    }
    //--------------------------------
    public static EvtCrossFade create(string stateName, string actorNameToAnimate, bool useGameModelIfFound, float delay)
    {
        EvtCrossFade evt = (EvtCrossFade)ScriptableObject.CreateInstance(typeof(EvtCrossFade));
        // objToAnimate is left null so runCrossFade looks the object up when it runs, which may be
        // after the delay.
        evt.objToAnimate = null;
        evt.actorNameToAnimate = actorNameToAnimate;

        evt.stateName = stateName;
        evt.useGameModelIfFound = useGameModelIfFound;
        evt.delay = delay;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        if (delay > 0.0f)
        {
            // runCrossFade is passed as a callback, but setComplete below still runs now, so the
            // cut scene moves on before the delayed cross-fade fires.
            MyGameMgr.getInstance().invokeCallbackVoid(delay, runCrossFade);
        }
        else
        {
            runCrossFade();
        }
        setComplete();
    }
    public void runCrossFade()
    {
        // The object is resolved once and cached in objToAnimate; GameObject.Find only returns
        // active objects, and if nothing is found no cross-fade happens.
        if (objToAnimate == null)
        {
            if (actorNameToAnimate.isValid() == false)
            {
                objToAnimate = PlayerDataMgr.instance.mainActor.gameObject;
            }
            else
            {
                objToAnimate = GameObject.Find(actorNameToAnimate);
            }
        }
        if (objToAnimate != null)
        {
            Animator anim = null;
            //------
            if (useGameModelIfFound)
            {
                GameActor ga = objToAnimate.GetComponent<GameActor>();
                if (ga != null)
                {
                    anim = ga.gameModel.animator;
                }
            }
            //------
            if (anim == null)
            {
                anim = objToAnimate.GetComponent<Animator>();
            }
            if (anim != null)
            {
                // Animator.CrossFade takes a normalized transition duration, so the 0.3 second
                // blend is converted using the current state's length on layer 0; the target state
                // starts at normalized time 0.
                anim.CrossFade(stateName, GameUtil.convertRealToNormalized(0.3f, anim.GetCurrentAnimatorStateInfo(0).length), 0, 0f);
            }
        }

    }
    public override void onDeactivate(CutScene cs)
    {
    }
}
