/*
 * Moves a Transform's local scale and position toward targets over animTime, driven by one update
 * call per frame. The caller constructs it, enables channels through the set*Info methods, and
 * calls update until it returns false.
 */
using UnityEngine;

public class TransformAnimator
{
    /// <summary>
    /// None and NONE share one value, so either spelling compares equal.
    /// </summary>
    public enum TransformOp { None, NONE = None, Set, Animate, PingPong, PingPongRepeat, Pulse, Restore }

    public Transform myTransform;

    public TransformOp op = TransformOp.None;

    public Vector3 basePos;
    public Vector3 baseScale;
    public Quaternion baseRot;

    public Vector3 targetPos;
    public Vector3 targetScale;
    public Quaternion targetRot;

    public float animTime;
    public float startDelay;

    /// <summary>
    /// The set*Info calls raise these flags, and update touches only the channels whose flag is
    /// set.
    /// </summary>
    protected bool animPos;
    protected bool animScale;
    protected bool animRot;

    protected float t;
    protected float currentTime;
    protected Vector3 currentTargetPos;
    protected Vector3 currentTargetScale;
    protected Quaternion currentTargetRot;

    public TransformAnimator(Transform myTransform, TransformOp op, float startDelay, float animTime)
    {
        this.myTransform = myTransform;
        this.op = op;
        this.startDelay = startDelay;
        this.animTime = animTime;
    }

    public void setPosInfo(Vector3 basePos, Vector3 targetPos)
    {
        animPos = true;
        this.basePos = basePos;
        this.targetPos = targetPos;
        currentTargetPos = targetPos;
    }

    public void setScaleInfo(Vector3 baseScale, Vector3 targetScale)
    {
        animScale = true;
        this.baseScale = baseScale;
        this.targetScale = targetScale;
        currentTargetScale = targetScale;
    }

    public void setRotInfo(Quaternion baseRot, Quaternion targetRot)
    {
        animRot = true;
        this.baseRot = baseRot;
        this.targetRot = targetRot;
        currentTargetRot = targetRot;
    }

    /// <summary>
    /// t is the elapsed time over animTime, capped at 1. Each channel lerps from its current value,
    /// so the motion eases out. For example, with animTime 1 and a delta of 0.1, the first call
    /// covers 10% of the remaining distance. The call that reaches t = 1 snaps exactly to the
    /// target and returns false; earlier calls return true.
    /// </summary>
    public bool update(float deltaTime)
    {
        bool done = false;
        currentTime += deltaTime;

        t = currentTime / animTime;
        if (t >= 1.0f)
        {
            t = 1.0f;
            done = true;
        }

        if (animScale)
        {
            myTransform.localScale = Vector3.Lerp(myTransform.localScale, currentTargetScale, t);
        }

        if (animPos)
        {
            myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, currentTargetPos, t);
        }

        return !done;
    }
}
