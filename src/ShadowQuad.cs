/*
 * At lighting quality MEDIUM or lower, keeps a quad shadow and turns off real shadow casting on
 * its own renderer and its parent's. Above MEDIUM it disables its renderer instead. When
 * dayCycleMove is positive, Awake registers it with GameMgr (argument 0.33). It then builds a set
 * of positions around its start, and onUpdate moves along that set by the day percentage.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ShadowQuad : GameBehaviour
{
	public float dayCycleMove;

	protected Transform myTransform;

	protected Vector3[] vPos;

	private void Awake()
	{
		// Without a game manager, Awake builds no position set and registers nothing.
		if (GameMgr.instance == null)
		{
			return;
		}
		if (MyGameMgr.lightingQuality > MyGameMgr.LightingQuality.MEDIUM)
		{
			return;
		}
		if (dayCycleMove > 0f)
		{
			GameMgr.registerGameBehaviour(this, 0.33f);
			// The offsets lie along world X on each side of the start; a dayCycleMove of 2 places
			// them 2 units left and right.
			Vector3[] vPosForDayCycle = new Vector3[2]
			{
				base.transform.position + Vector3.right * dayCycleMove,
				base.transform.position + -Vector3.right * dayCycleMove
			};
			vPos = DayCycleUtil.createPosSet(base.transform.position, vPosForDayCycle);
		}
	}

	private void Start()
	{
		// onUpdate uses this cached transform, which is set here in Start rather than in Awake.
		myTransform = base.transform;
		if (MyGameMgr.lightingQuality > MyGameMgr.LightingQuality.MEDIUM)
		{
			if (base.GetComponent<Renderer>() != null)
			{
				base.GetComponent<Renderer>().enabled = false;
			}
			return;
		}
		if (base.GetComponent<Renderer>() != null)
		{
			base.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		if (base.transform.parent != null && base.transform.parent.GetComponent<Renderer>() != null)
		{
			base.transform.parent.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
	}

	public override void onUpdate()
	{
		myTransform.position = DayCycleUtil.calcPos(MyGameMgr.getPercentDay(), vPos);
	}
}
