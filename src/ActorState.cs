/*
 * Defines the state ids an actor's state machine uses, a base state class that carries a routine
 * name and optional data, and the serializable data shapes states can be configured with.
 * ActorState's hooks are empty virtual methods for subclasses to override. ActorStateDataPatrol
 * holds a route and works out where a patroller should head next from its position. After the last
 * point it wraps to the first and reports that wrap through reachedEnd.
 */
using UnityEngine;

public class ActorState 
{	
	// ordered based off of editor inspector StateMgr window
	public enum StateId
	{
		/// <summary>
		/// Unity serializes enum values by number, so inserting a member in the middle shifts every
		/// later id stored in fields such as BasicStateData.id.
		/// </summary>
		NONE,

		// NON-COMBAT
		GUARD,
		ROAM,
		PATROL,		
		WORK,
		CRAFT,
		JOURNEY,
		LEAD,		
		FOLLOW,
		GREET,
		TALK,		
		APPROACH,	
		CUSTOM_ACTION1,
		CUSTOM_ACTION2,
	
		
		// COMBAT
		READY_MELEE,
		READY_RANGED,			
		CHARGE,
		CLOSE_MELEE,
		CLOSE_RANGED,				
		ATTACK_MELEE,
		ATTACK_RANGED,		
		USE_ABILITY,
		DODGE,
		RETREAT,
		FLEE,	// leave thru trigger volume
		
		WAIT,
		FORAGE,
		SLEEP,
		TAUNT,
		EXIT_WORLD,
		DEAD,
		DEAD_REMOVE,
		LAST		
	};
	
	public float 		timeLastEnter;	
	protected string 	routineName;	// the state actually to enter	
	protected ActorStateData stateData;	
	
	//-------------------------------------------------------
	public ActorState( string routineName)
	{
		this.routineName = routineName;
	}	
	public void setRoutineName( string s) { routineName = s;}
	public string getRoutineName() { return routineName;}	
	public ActorStateData getStateData() {return stateData;}	
	public void setStateData( ActorStateData stateData) {this.stateData = stateData;}	
	
	//-------------------------------------------------------
	public virtual void onEnter( ActorStateMgr actorStateMgr)
	{		
	}
	//-------------------------------------------------------
	public virtual void onLeave( ActorStateMgr actorStateMgr)
	{
		
	}
	//-------------------------------------------------------
	public virtual void onMovementCollide( ControllerColliderHit hit)
	{
		
	}
}
//========================================================================
[System.Serializable]
public class BasicStateData
{
	public ActorState.StateId  id;
	public ActorStateDataSimple dataSimple;
}
//========================================================================
public class CustomStateData
{
	/// <summary>
	/// This class is not marked serializable, so it is built in code rather than stored on a
	/// component.
	/// </summary>
	public ActorState.StateId id;
	public ActorStateData data;
	
	public CustomStateData( ActorState.StateId id, ActorStateData data)
	{
		this.id = id;
		this.data = data;
	}
}
//========================================================================
[System.Serializable]
public class ActorStateData
{
	
}
//========================================================================
[System.Serializable]
public class ActorStateDataSimple : ActorStateData
{
	public float	fData;
	public int		nData;
	public string	sData;
	public bool		bData;
	public Component comp;
}
//========================================================================
[System.Serializable]
public class ActorStateDataPos : ActorStateData
{
	public Vector3 pos1;
	public Vector3 pos2;	
}
//========================================================================
[System.Serializable]
public class ActorStateDataComplex : ActorStateData
{
	public float	fData;
	public int		nData;
	public string	sData;
	
	public Vector3	pos1;
	public Vector3	pos2;
	
	public GameObject	obj1;
	public GameObject	obj2;
}
//========================================================================
[System.Serializable]
public class ActorStateDataPatrol : ActorStateData
{	
	public float speedFactor = 0.4f;	// adjust relative to player speed
	public float delayAtEnd = 5;
	public float delayAtPoints;
	/// <summary>
	/// Every patrol method indexes this array directly, so each element must be assigned.
	/// </summary>
	public Transform[] tRoutePoints;
	
	// returns closest patrol point to position
	public int getClosestPatrolIndex( Vector3 currentPos)
	{
		// The index starts at -1, which is what an empty route returns, and points 99999 or more
		// away are never chosen.
		int patrolIndex = -1;
		float minDistance = 99999;
		for( int i=0; i<tRoutePoints.Length; i++)
		{
			float distance = Vector3.Distance( currentPos, tRoutePoints[i].position);
			if( distance < minDistance)
			{
				patrolIndex = i;
				minDistance = distance;
			}		
		}
	
		return patrolIndex;
	}
	//-------------------------------------------------------
	public bool isBetweenPatrolPoints( Vector3 pos, int index1, int index2)
	{
		// use dot product to see if current position is between
		// the two pos by checking if the vector to the two is opposite
		
		Vector3 vec1 = tRoutePoints[ index1].position - pos;
		Vector3 vec2 = tRoutePoints[ index2].position - pos;
		
		// Example: points at x=0 and x=10 with pos at x=4 give vectors -4 and +6 and a dot of -24,
		// so the position is between them; at x=12 they give -12 and -2 and a dot of 24, so it is
		// not.
		if( Vector3.Dot( vec1, vec2) < 0)
			return true;
		
		return false;
	}
	//-------------------------------------------------------
	public bool isAtPatrolPoint( Vector3 currentPos, int index)
	{
		Vector3 p = tRoutePoints[index].position;
		// Height is ignored by matching y, so only a horizontal distance under 1 unit counts.
		p.y = currentPos.y;

		if( Vector3.Distance( currentPos, p) < 1)
			return true;
		
		return false;
	}
	//-------------------------------------------------------
	public Vector3 getNextPatrolPosition( Vector3 currentPos, out bool reachedEnd)
	{
		int step;
		
		// check if at a patrol point
		for( int i=0; i<tRoutePoints.Length; i++)
		{
			if( isAtPatrolPoint( currentPos, i))
			{				
				// At the last point the route wraps to point 0 and reports reachedEnd; with three
				// points, standing at point 2 returns point 0.
				if( i >= tRoutePoints.Length-1)
				{
					step = 0;
					reachedEnd = true;
				}
				else
				{
					step = i+1;		
					reachedEnd = false;
				}
				return tRoutePoints[ step].position;	// go to next patrol point
			}
		}
		
		// check if to either side of a patrol point
		for( int i=0; i<tRoutePoints.Length-1; i++)
		{
			// Segments are checked in order, and the first one whose endpoints lie on opposite
			// sides of the position heads to its later point.
			if( isBetweenPatrolPoints( currentPos, i, i+1))
			{
				step = i+1;
				reachedEnd = false;
				return tRoutePoints[ step].position;	// go to next patrol point
			}
		}


		// determine which segment we are on...find closest patrol point to currentPos
		step = getClosestPatrolIndex( currentPos);	

		
		// As a fallback, the patroller heads for the point after the nearest one, wrapping to 0
		// when the nearest is the last.
		if( step >= tRoutePoints.Length-1)
		{
			step = 0;
			reachedEnd = true;
		}
		else
		{
			step++;
			reachedEnd = false;
		}
		return tRoutePoints[ step].position;	// go to next patrol point
	}	
}
//========================================================================
