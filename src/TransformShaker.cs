/*
 * Shakes the object around its start position in decaying pulses and then removes this component.
 * Each pulse picks random targets whose radius shrinks from pulsePower to zero over pulseDuration.
 * The position eases toward the current target every frame.
 */
using UnityEngine;

public class TransformShaker : MonoBehaviour
{
	public int numPulses = 3;
	public float pulseDuration = 1.0f;
	public float pulsePower = 0.05f;

	protected int currentPulse;
	protected float timeElapsed;
	protected float currentPower;
	protected float timeNextInterval;
	protected float updateInterval;
	protected Vector3 startPos;
	protected Transform myTransform;
	protected Vector3 targetPos;
	protected bool useCurrentPos;

	//--------------------------------------------------

	private void Start()
	{
		myTransform = transform;
		startPos = myTransform.position;
		targetPos = startPos;
		reset();
	}

	//--------------------------------------------------

	protected void reset()
	{
		timeElapsed = 0.0f;
		currentPower = pulsePower;
		timeNextInterval = 0.0f;
	}

	//--------------------------------------------------

	private void LateUpdate()
	{
		// Pulses are counted from 0 and removal waits until the count exceeds numPulses, so
		// numPulses 3 gives four pulses.
		if (currentPulse > numPulses)
		{
			Destroy(this);
			return;
		}

		if (Time.time > timeNextInterval)
		{
			updatePulse();
			timeNextInterval = Time.time + updateInterval;
		}

		timeElapsed += Time.deltaTime;
		if (timeElapsed >= pulseDuration)
		{
			reset();
			currentPulse++;
		}

		myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 10.0f);
	}

	//--------------------------------------------------

	protected void updatePulse()
	{
		// Halfway through a 1-second pulse perc is 0.5, so a power of 0.05 gives offsets of at
		// most 0.025.
		float perc = 1.0f - (timeElapsed / pulseDuration);
		currentPower = pulsePower * perc;

		Vector3 pos = Random.insideUnitSphere * currentPower;

		if (useCurrentPos)
		{
			targetPos = myTransform.position + pos;
		}
		else
		{
			targetPos = startPos + pos;
		}
	}
}
