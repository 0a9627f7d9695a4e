/*
 * Builds a legacy Animation clip that moves and rotates a GameObject from its pose at activation
 * through a list of destination transforms, then optionally plays it as a cut-scene step. create
 * stores the target and makes sure it has an Animation component, and addDestKey appends keyframe
 * targets. onActivate builds the clip once under animName and only if the component has no clip by
 * that name. createCurveKeys writes one curve per local position and rotation component, each
 * starting with the current pose at time 0, and uses toParentPos and toParentRot to express world
 * poses in the animated object's parent space. Completion is immediate unless waitTilComplete is
 * set, in which case onUpdate polls a finish time.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvtCreateMultiAnimation : CutSceneEvent
{
    //--------------------------------
    protected string animName = null;
    protected GameObject objToAnimate = null;


    /// <summary>
    /// Destination keys in the order added; each pairs a destination transform with its key time in
    /// seconds.
    /// </summary>
    protected List<MultiAnimInfo> listAnimInfo;

    protected bool autoPlay = false;
    protected bool waitTilComplete = false;
    /// <summary>
    /// Absolute Time.time at which a waited animation counts as finished; it is set only in
    /// onActivate when autoPlay is on, so otherwise it keeps 0 and the first onUpdate check passes.
    /// </summary>
    protected float timeFinished = 0;
    //--------------------------------
    public EvtCreateMultiAnimation()
    {
    }
    //--------------------------------
    public static EvtCreateMultiAnimation create(string animName, GameObject objToAnimate, bool autoPlay, bool waitTilComplete)
    {
        EvtCreateMultiAnimation evt = (EvtCreateMultiAnimation)ScriptableObject.CreateInstance(typeof(EvtCreateMultiAnimation));
        evt.animName = animName;
        evt.objToAnimate = objToAnimate;
        // The legacy Animation component is added at creation time so onActivate can look up and
        // add clips on it without a null check.
        if (objToAnimate.GetComponent<Animation>() == null)
        {
            objToAnimate.AddComponent<Animation>();
        }
        evt.autoPlay = autoPlay;
        evt.waitTilComplete = waitTilComplete;
        // The list must exist before addDestKey is called, so keys can only be added to an event
        // made through create.
        evt.listAnimInfo = new List<MultiAnimInfo>();
        return evt;
    }
    //--------------------------------
    public void addDestKey(GameObject objDest, float time)
    {
        // Only the Transform reference is kept, so the destination's pose is read when the clip is
        // built in onActivate, not now; because the clip is built once, keys added after that
        // build have no effect.
        listAnimInfo.Add(new MultiAnimInfo(objDest.transform, time));
    }
    //----------------------------------
    protected void createAnimation()
    {
        AnimationClip animClip = new AnimationClip();
        // Clips played by the legacy Animation component must be marked legacy.
        animClip.legacy = true;
        // Seven curves are written, three for position and four for the rotation quaternion, all
        // keyed at the same times.
        createCurveKeys(animClip, "localPosition.x");
        createCurveKeys(animClip, "localPosition.y");
        createCurveKeys(animClip, "localPosition.z");
        createCurveKeys(animClip, "localRotation.x");
        createCurveKeys(animClip, "localRotation.y");
        createCurveKeys(animClip, "localRotation.z");
        createCurveKeys(animClip, "localRotation.w");
        // Registering under animName is what onActivate checks with GetClip, so a later activation
        // reuses this clip with the poses sampled at the first build.
        objToAnimate.GetComponent<Animation>().AddClip(animClip, animName);
    }
    
    //----------------------------------
    protected void createCurveKeys(AnimationClip clip,string prop)
    {
        AnimationCurve curve = new AnimationCurve();
        // tStart is the object's current transform, so key 0 captures the pose at the moment the
        // clip is built; with keys added at 1.5 and 3.0, each curve gets keys at 0, 1.5 and 3.0
        // seconds.
        Transform tStart = objToAnimate.transform;
       
        if (prop == "localPosition.x")
        {
            // World position and rotation are converted into the animated object's parent space
            // before being written into the local curves.
            curve.AddKey(0, toParentPos(tStart).x);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time,toParentPos(animInfo.t).x);
            }
        }
        else if (prop == "localPosition.y")
        {
            curve.AddKey(0, toParentPos(tStart).y);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time, toParentPos(animInfo.t).y);
            }
        }
        else if (prop == "localPosition.z")
        {
            curve.AddKey(0, toParentPos(tStart).z);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time, toParentPos(animInfo.t).z);
            }
        }
        else if (prop == "localRotation.x")
        {
            curve.AddKey(0, toParentRot(tStart).x);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time, toParentRot(animInfo.t).x);
            }
        }
        else if (prop == "localRotation.y")
        {
            curve.AddKey(0, toParentRot(tStart).y);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time, toParentRot(animInfo.t).y);
            }
        }
        else if (prop == "localRotation.z")
        {
            curve.AddKey(0, toParentRot(tStart).z);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time, toParentRot(animInfo.t).z);
            }
        }
        else if (prop == "localRotation.w")
        {
            curve.AddKey(0, toParentRot(tStart).w);
            foreach (MultiAnimInfo animInfo in listAnimInfo)
            {
                curve.AddKey(animInfo.time, toParentRot(animInfo.t).w);
            }
        }


        // An empty path binds the curve to the Transform on the animated object itself, and prop
        // names the localPosition or localRotation component.
        clip.SetCurve(string.Empty, typeof(Transform), prop, curve);
    }
    //--------------------------------
    private Vector3 toParentPos(Transform t)
    {
        Transform parent = objToAnimate.transform.parent;
        // InverseTransformPoint maps the world position into parent-local coordinates; with no
        // parent, world and local coordinates are the same.
        return parent != null ? parent.InverseTransformPoint(t.position) : t.position;
    }
    //--------------------------------
    private Quaternion toParentRot(Transform t)
    {
        Transform parent = objToAnimate.transform.parent;
        // Multiplying by the inverse parent rotation gives the rotation relative to the parent,
        // which is what localRotation holds.
        return parent != null ? Quaternion.Inverse(parent.rotation) * t.rotation : t.rotation;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        // The clip is built only once per name on this object.
        if (objToAnimate.GetComponent<Animation>().GetClip(animName) == null)
        {
            createAnimation();
        }
        if (autoPlay)
        {
            // Rewinding to 0 makes a replay start from the first key instead of the clip's last
            // position.
            objToAnimate.GetComponent<Animation>()[animName].time = 0.0f;
            objToAnimate.GetComponent<Animation>().Play(animName);
        }

        if (waitTilComplete)
        {
            if (autoPlay)
            {
                // The finish time is now plus the clip length, which runs to the last key; keys up
                // to 3.0 s activated at Time.time 10 finish on the first update after 13.0.
                timeFinished = Time.time + objToAnimate.GetComponent<Animation>()[animName].length;
            }
        }
        else
        {
            // Without waiting, the event completes right away and any playing animation continues
            // on its own.
            setComplete();
        }
    }
    public override void onUpdate(CutScene cs)
    {
        if (waitTilComplete)
        {
            if (Time.time > timeFinished)
            {
                setComplete();
            }
        }
    }
}
