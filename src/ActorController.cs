using UnityEngine;

/**
 * ActorController - A base class defining a movement script interface
 */
public class ActorController : GameBehaviour
{
    #region Common AI State

    // Movement Control Options
    public Vector3 seekPos;                 // destination of current movement operation
    public Vector3 seekLook;                // direction to look while moving to 'seekPos'

    // Internal Navigation Data
    protected Transform myTransform;

    // Pathing
    protected NavMeshPath path;
    protected float pathCalcInterval = 1.0f;        // how often to update the current path
    protected bool pathFound;                       // path was found for current operation
    protected float timeLastPathCalculation;        // time last path was calculated
    protected Vector3 nextPos;                      // next intermediate waypoint along current path
    protected int currentWaypoint;                  // index into the current path's 'steps'
    protected Vector3 lastPathSeekPos;

    // temp vector scratch memory
    protected Vector3 vScratch = Vector3.zero;
    protected NavMeshHit navHit;

    #endregion

    #region Pathing Routines

    public void initPathing()
    {
        path = new NavMeshPath();
        // Starting far in the past makes the first updatePath call recalculate at once instead of
        // waiting a full pathCalcInterval.
        timeLastPathCalculation = -9999f;
    }

    /// <summary>
    /// True when within 0.6 units of seekPos on the x/z plane; height differences are ignored, so a
    /// target directly above or below counts as reached.
    /// </summary>
    public bool isAtSeekPos()
    {
        // ignore vertical seek distance (only use x/z)
        vScratch = seekPos;
        vScratch.y = myTransform.position.y;
        if ( Vector3.Distance( vScratch, myTransform.position ) < 0.6f)
            return true;
        return false;
    }

	/// <summary>
	/// Same 0.6 unit test as isAtSeekPos but in full 3D, so height must match too.
	/// </summary>
	public bool isAtSeekPosWithHeight()
	{
		vScratch = seekPos;
		if ( Vector3.Distance( vScratch, myTransform.position ) < 0.6f)
			return true;
		return false;
	}

	/// <summary>
	/// Horizontal-only 0.6 unit test against the current waypoint, used to decide when to advance
	/// along the path.
	/// </summary>
	public bool isAtNextPathPos()
	{
		// ignore vertical seek distance (only use x/z)
		vScratch = nextPos;
		vScratch.y = myTransform.position.y;
		if ( Vector3.Distance( vScratch, myTransform.position ) < 0.6f)
			return true;
		return false;
	}

	/** nextPathPos - walk along the current path, stopping at the next path corner.
		If no more corners remain, we are done with this traversal.
	 */
	protected bool nextPathPos()
	{
		// Past the last corner the actor heads straight for seekPos, and false tells the caller's
		// loop to stop advancing.
		currentWaypoint++;
		if (currentWaypoint >= path.corners.Length)
		{
			nextPos = seekPos;
			return false;
		}

		nextPos = path.corners[currentWaypoint];
		return true;
	}

	protected void updatePath()
	{
		// Recalculates at most once per pathCalcInterval seconds; between recalculations the actor
		// keeps following the old corners.
		if (Time.time - timeLastPathCalculation > pathCalcInterval)
		{
			timeLastPathCalculation = Time.time;

			// recalculate the path to the seek position
			pathFound = NavMesh.CalculatePath(myTransform.position, seekPos, NavMesh.AllAreas, path);
			// Partial or invalid paths count as not found, so the caller falls back to steering
			// straight at seekPos.
			if (path.status == NavMeshPathStatus.PathComplete)
				pathFound = true;
			else
				pathFound = false;

			// if we found a valid path
			if (pathFound && path.corners.Length > 0)
			{
				nextPos = path.corners[0];
				// Restarting at corner 0, which is the start point, lets isAtNextPathPos skip it
				// on the next frame since the actor is already there.
				currentWaypoint = 0;
				nextPos = path.corners[currentWaypoint];
			}
			else
			{
				nextPos = seekPos;
			}
		}
	}

    public void resetPathTimer()
    {
        // Zero rather than -9999 only forces a recalculation once Time.time exceeds
        // pathCalcInterval; early in a run the timer still holds.
        timeLastPathCalculation = 0;
    }

    /// <summary>
    /// A seek position counts as valid if a complete path exists or if a ray cast down from 1 unit
    /// above it hits world geometry within 4 units.
    /// </summary>
    public bool isValidSeekPos()
    {
        // check pathing reachability
        if (pathFound)
            return true;

        // otherwise accept the seek position if there is world geometry just below it
        if ( Physics.Raycast(seekPos+Vector3.up, -Vector3.up, 4f, MyGameMgr.layerMaskWorld ) )
        {
            return true;
        }

        return false;
    }

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
        Gizmos.DrawWireSphere( seekPos, 0.5f );
        if ( path != null )
        {
            Debug.Log( "path length drawn: " + path.corners.Length );
            // Draws one segment per pair of consecutive corners; with fewer than two corners
            // nothing is drawn.
            for ( int n=0; n<path.corners.Length-1; n++ )
                Gizmos.DrawLine( path.corners[n], path.corners[n+1] );
        }
    }

    #endregion

}
