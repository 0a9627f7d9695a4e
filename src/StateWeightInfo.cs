/*
 * One weighted entry in a state roll, holding the state, its weight, extra data, and the roll
 * range that StateWeightInfoMgr assigns.
 */
using UnityEngine;

public class StateWeightInfo
{
	public int 					minRoll;
	public int 					maxRoll;
	public ActorState.StateId 	stateId;
	public int 					weight;
	public string				sData;	// additional state method data
	public float				fData;
	public float				minStateInterval;	// min. interval between entering this state
	
	//-------------------------------------------------------
	public StateWeightInfo( ActorState.StateId stateId, int weight, string sData, float fData)
	{
		this.stateId = stateId;
		this.weight = weight;
		this.sData = sData;
		this.fData = fData;
	}
	//-------------------------------------------------------
	public bool verifyInterval( float timeLastStateEntered)
	{
		// Example: with minStateInterval 3 and a last entry at 10, this gives false at 12 and true
		// from 13.
		if( Time.time - timeLastStateEntered < minStateInterval)
			return false;
		
		return true;
	}
}
