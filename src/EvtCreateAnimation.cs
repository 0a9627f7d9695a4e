/*
 * Cut-scene event that builds, on first activation, a legacy clip easing an object from its
 * current pose to a destination object's pose over duration seconds, and optionally plays it from
 * the start. create adds an Animation component to the animated object if it lacks one, so that
 * happens when the event is built, not when it activates. The clip is stored on that component
 * under animName and reused on later activations.
 */
using UnityEngine;

public class EvtCreateAnimation : CutSceneEvent 
{
	protected string 		animName;
	protected float			duration;
	protected GameObject  	objToAnimate;
	protected GameObject  	objDestination;
	protected bool			autoPlay;

	//-------------------------------------------------------
	public static EvtCreateAnimation create(string animName, float duration, GameObject objToAnimate, GameObject objDestination, bool autoPlay)
	{
		EvtCreateAnimation evt = (EvtCreateAnimation)ScriptableObject.CreateInstance(typeof(EvtCreateAnimation));
		evt.animName = animName;
		evt.duration = duration;
		
		evt.objToAnimate = objToAnimate;
		if (objToAnimate.GetComponent<Animation>() == null)
		{
			objToAnimate.AddComponent<Animation>();
		}

		evt.objDestination = objDestination;
		evt.autoPlay = autoPlay;
		return (evt);
	}
	
	//-------------------------------------------------------
	protected void createAnimation()
	{
		Transform t1 = objToAnimate.transform;
		Transform t2 = objDestination.transform;
		
		AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        	
		// Each axis eases from the object's world position at build time to the destination's
		// world position, written into localPosition channels; for x going from 2 to 6 over
		// duration 2, x is 4 at time 1.
		AnimationCurve curveX = AnimationCurve.EaseInOut(0f, t1.position.x, duration, t2.position.x);
		clip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		
		AnimationCurve curveY = AnimationCurve.EaseInOut(0f, t1.position.y, duration, t2.position.y);
		clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
		
		AnimationCurve curveZ = AnimationCurve.EaseInOut(0f, t1.position.z, duration, t2.position.z);
		clip.SetCurve("", typeof(Transform), "localPosition.z", curveZ);
        	
		// Rotation is animated per quaternion component; EnsureQuaternionContinuity below flips
		// signs where needed so interpolation does not take the long way round.
		AnimationCurve curveRotX = AnimationCurve.EaseInOut(0f, t1.rotation.x, duration, t2.rotation.x);
		clip.SetCurve("", typeof(Transform), "localRotation.x", curveRotX);
     		
		AnimationCurve curveRotY = AnimationCurve.EaseInOut(0f, t1.rotation.y, duration, t2.rotation.y);
		clip.SetCurve("", typeof(Transform), "localRotation.y", curveRotY);
		
		AnimationCurve curveRotZ = AnimationCurve.EaseInOut(0f, t1.rotation.z, duration, t2.rotation.z);
		clip.SetCurve("", typeof(Transform), "localRotation.z", curveRotZ);
		
		AnimationCurve curveRotW = AnimationCurve.EaseInOut(0f, t1.rotation.w, duration, t2.rotation.w);
		clip.SetCurve("", typeof(Transform), "localRotation.w", curveRotW);

		clip.wrapMode = WrapMode.Once;
		clip.EnsureQuaternionContinuity();
		
		objToAnimate.GetComponent<Animation>().AddClip(clip, animName);
	}

	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		// The clip is created only when absent, so a later activation reuses the first build's
		// start and end values even if either object has moved.
		if (objToAnimate.GetComponent<Animation>().GetClip(animName) == null)
		{
			createAnimation();
		}
        
		if (autoPlay)
		{
			// Rewinding to time 0 makes a replay start from the beginning.
			objToAnimate.GetComponent<Animation>()[animName].time = 0;
			objToAnimate.GetComponent<Animation>().Play(animName);
		}
		
		setComplete();
	}
}
