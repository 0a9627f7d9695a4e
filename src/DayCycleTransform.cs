/*
 * Moves an object along a closed path of waypoints and/or spins it about one axis once per day.
 * Awake caches the transform and the starting rotation, then registers with the game manager with
 * per-frame updates on. Start builds the path from the current world position through each tPos
 * waypoint and back. Ticks, per-update and per-frame callbacks all call updateCycle, which sets
 * the position and rotation from the current day fraction.
 */
using UnityEngine;

public class DayCycleTransform : GameBehaviour
{
    public enum PositionCycle
    {
        NONE,
        LINE
    }

    public enum RotationCycle
    {
        NONE,
        SPIN_X,
        SPIN_Y,
        SPIN_Z
    }

    public PositionCycle cyclePosition;
    public Transform[] tPos;

    public RotationCycle cycleRotation;


    protected Vector3[] vPos;
    protected Transform myTransform;

    // start pos, rot
    protected Vector3 posStart;
    protected Quaternion qStart;
    protected Vector3 angleStart;

    protected float tDay;
    protected float t;

	void Awake()
    {
        if (GameMgr.instance == null)
            return;
        
        myTransform = transform;
        // This captures the local position only, while the path below uses world positions.
        posStart = myTransform.localPosition;
        qStart = myTransform.rotation;
        angleStart = myTransform.rotation.eulerAngles;
        
        GameMgr.registerGameBehaviour(this, .25f);
        
        updateFrame = true;
    }
    
    void Start()
    {
        // Skips building the path when there is no game manager, matching the early return in
        // Awake.
        if (GameMgr.instance == null)
            return;
        
        if (cyclePosition == PositionCycle.LINE)
        {
            // Waypoint positions are copied once, so moving the tPos objects later does not change
            // the path.
            Vector3[] ps = new Vector3[tPos.Length];
            
            for (int i = 0; i < tPos.Length; i ++)
            { 
                ps[i] = tPos[i].position;
            }
            
            // The path begins and ends at this object's position at Start, so it closes on itself
            // over a day.
            vPos = DayCycleUtil.createPosSet(transform.position, ps);
        }
    }

    public override void onGameInit(GameBehaviour.InitLevel initLevel)
    {
        if (initLevel == GameBehaviour.InitLevel.THREE)
        {
            updateCycle();
        }
    }
    
    public override void onGameLoad()
    {
        updateCycle();
    }
    
    public override void onGameTick()
    {
        updateCycle();
    }
    
    public override void onUpdate()
    {
        updateCycle();
    }
    
    public override void onFrame()
    {
        updateCycle();
    }

    protected void updateCycle()
    {
        tDay = MyGameMgr.getPercentDay();
        
        if (cyclePosition == PositionCycle.LINE)
        {
            myTransform.position = DayCycleUtil.calcPos(tDay, vPos);
        }
        
        if (cycleRotation == RotationCycle.SPIN_X)
        {
            // The angle is rebuilt from angleStart each time rather than accumulated, so tDay 0.25
            // gives exactly +90 degrees and a full day returns to the start.
            myTransform.rotation = Quaternion.Euler(angleStart.x + tDay * 360, angleStart.y, angleStart.z);
        }
        else if (cycleRotation == RotationCycle.SPIN_Y)
        {
            myTransform.rotation = Quaternion.Euler(angleStart.x, angleStart.y + tDay * 360, angleStart.z);
        }
        else if (cycleRotation == RotationCycle.SPIN_Z)
        {
            myTransform.rotation = Quaternion.Euler(angleStart.x, angleStart.y, angleStart.z + tDay * 360);
        }
    }
}
