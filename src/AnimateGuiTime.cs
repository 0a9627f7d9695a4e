/*
 * Sets the clip from the Inspector as the attached Animation's default clip when the object
 * starts.
 */
using UnityEngine;

public class AnimateGuiTime : MonoBehaviour
{
	public AnimationClip clipToPlay;

	private void Start()
	{
		base.GetComponent<Animation>().clip = clipToPlay;
	}

	private void Update()
	{
	}
}
