using UnityEngine;
using System.Collections.Generic;

/**
 * 생성된 위치에 1회동안 주기적으로 공격을 가하는 effect
 */
public class EffectArea : GameEffect
{
	protected Vector3 posCenter;                        // effect가 발동된 위치
	protected float radius = DEFAULT_AREA_RANGE;

	public EffectArea()
	{
	}

	public override void onRelease()
	{
		posCenter = sourceActor.myTransform.position;
		createWorldParticles(posCenter);
	}

	public override void onSaveData(string prefix, DataTable dt)
	{
		dt.setVector3(prefix + "pos", posCenter);
	}

	public override void onRestoreData(string prefix, DataTable dt)
	{
		posCenter = dt.getVector3(prefix + "pos");
		// Only the position is saved, so the particles are recreated here.
		createWorldParticles(posCenter);
	}

	public override void onTick()
	{
		if (sourceActor == null)
		{
			// Without a source actor there is no enemy lookup, so the effect ends.
			remove = true;
			return;
		}
		MyGameMgr.getInstance().StartCoroutine(doHits(sourceActor.getEnemyActorsInArea(posCenter, radius)));// 해당 포지션에 존재하는 Enemy들 얻기
	}

	/**
	 * 지정된 위치에 발동되어서 발생하는 Hit Coroutine
	 */
	System.Collections.IEnumerator doHits(List<GameActor> listHit)
	{
		int count = 0;
		foreach (GameActor actor in listHit)
		{
			onActorAreaHit(actor);
			count++;

			// The first six hits each wait 0.3 s, 1.8 s in all; from the seventh on, one hit lands
			// per frame.
			if (count < 7)
				yield return new WaitForSeconds(0.3f);
			else
				yield return null;
		}
	}

	/**
	 * Area 내 Actor와의 만남
	 */
	protected virtual void onActorAreaHit(GameActor actor)
	{

	}
}
