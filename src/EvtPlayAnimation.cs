/*
 * A cutscene step that holds the settings for playing a named animation on a given GameObject or
 * on an actor found by name, with layer, speed, wrap mode and a flag for using an actor model.
 * Both factory methods build the instance through ScriptableObject.CreateInstance and copy their
 * arguments into the protected fields. onActivate completes the step at once. onUpdate can also
 * complete it once waitForAnimationFinish is set and Time.time has passed timeFinish.
 */
using UnityEngine;

public class EvtPlayAnimation : CutSceneEvent
{
	protected GameObject objToAnimate;
	/// <summary>
	/// Starts as WrapMode.Once, but both factories replace it with their own argument.
	/// </summary>
	protected WrapMode animWrapMode = WrapMode.Once;
	protected string actorNameToAnimate;
	protected string animName;
	protected bool  waitForAnimationFinish;
	protected float timeFinish;
	protected int animLayer;
	protected float animSpeed;
	protected bool useActorModelIfFound;

	public static EvtPlayAnimation create(string animName, GameObject objToAnimate, bool waitForAnimationFinish, int animLayer, float animSpeed, WrapMode animWrapMode,
	                                      bool useActorModelIfFound)
	{
		EvtPlayAnimation evtPlayAnimation = (EvtPlayAnimation)ScriptableObject.CreateInstance(typeof(EvtPlayAnimation));
		evtPlayAnimation.objToAnimate = objToAnimate;
		evtPlayAnimation.animName = animName;
		evtPlayAnimation.animLayer = animLayer;
		evtPlayAnimation.animSpeed = animSpeed;
		evtPlayAnimation.waitForAnimationFinish = waitForAnimationFinish;
		evtPlayAnimation.animWrapMode = animWrapMode;
		evtPlayAnimation.useActorModelIfFound = useActorModelIfFound;
		return evtPlayAnimation;
	}

	/// <summary>
	/// Targets an actor by name. objToAnimate is cleared, so the name is the only target this
	/// instance carries.
	/// </summary>
	public static EvtPlayAnimation create(string animName, string actorNameToAnimate, bool waitForAnimationFinish, int animLayer, float animSpeed, WrapMode animWrapMode,
	                                      bool useActorModelIfFound)
	{
		EvtPlayAnimation evtPlayAnimation = (EvtPlayAnimation)ScriptableObject.CreateInstance(typeof(EvtPlayAnimation));
		evtPlayAnimation.objToAnimate = null;
		evtPlayAnimation.actorNameToAnimate = actorNameToAnimate;
		evtPlayAnimation.animName = animName;
		evtPlayAnimation.animLayer = animLayer;
		evtPlayAnimation.animSpeed = animSpeed;
		evtPlayAnimation.waitForAnimationFinish = waitForAnimationFinish;
		evtPlayAnimation.animWrapMode = animWrapMode;
		evtPlayAnimation.useActorModelIfFound = useActorModelIfFound;
		return evtPlayAnimation;
	}

	/// <summary>
	/// Completes at once, so onUpdate's wait on timeFinish never decides when this step ends.
	/// </summary>
	public override void onActivate(CutScene cs)
	{

		setComplete();
	}

	public override void onUpdate(CutScene cs)
	{
		// The comparison is strict, so the step completes only on a frame where Time.time is
		// already past timeFinish, not on the same instant.
		if (waitForAnimationFinish && Time.time > timeFinish)
		{
			setComplete();
		}
	}

	public override void onDeactivate(CutScene cs)
	{
	}
}
