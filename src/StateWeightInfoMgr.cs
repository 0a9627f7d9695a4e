/*
 * Keeps weighted entries and picks one at random, with a chance proportional to each entry's
 * weight.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateWeightInfoMgr
{
	protected List <StateWeightInfo> list;
	protected int totalWeight;
	
	//-------------------------------------------------------
	public StateWeightInfoMgr()
	{
		list = new List <StateWeightInfo>();		
	}
	//-------------------------------------------------------
	public void addInfo( StateWeightInfo info)
	{
		// Entries below weight 1 are dropped, and the same instance is never added twice.
		if( info.weight < 1)
			return;
		
		if( list.Contains( info))
			return;
		
		list.Add( info);
		// Each entry claims the next contiguous block of rolls: weights 70 then 20 give blocks 0
		// to 69 and 70 to 89.
		info.minRoll = totalWeight;
		info.maxRoll = info.minRoll + info.weight - 1;
		
		totalWeight += info.weight;
	}
	//-------------------------------------------------------
	public StateWeightInfo generate()
	{		
		int rollResult = Random.Range( 0, totalWeight);
		
		foreach( StateWeightInfo info in list)
		{
			if( rollResult >= info.minRoll &&
			    rollResult <= info.maxRoll)
				return info;
		}
		return list[0];
	}
	//-------------------------------------------------------
}
