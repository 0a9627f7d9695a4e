using UnityEngine;

/// <summary>
/// An actor model animated by the legacy Animation component; its animation groups set each clip's
/// layer and wrap mode through configureAnim.
/// </summary>
public class ActorModelLegacy : ActorModel
{
	public Animation anim { get; set; }

	public override void init()
	{
		base.init();
		anim = GetComponent<Animation>();
		if (anim == null)
		{
			anim = GetComponentInChildren<Animation>();
		}
	}

	/// <summary>
	/// Clips the Animation does not hold are skipped.
	/// </summary>
	public void configureAnim(string animName, int animLayer, WrapMode wrap)
	{
		if (anim == null)
		{
			init();
		}
		if (anim == null)
		{
			return;
		}
		AnimationState state = anim[animName];
		if (state == null)
		{
			return;
		}
		state.layer = animLayer;
		state.wrapMode = wrap;
	}
}
