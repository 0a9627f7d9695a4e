// For moving walkways, conveyor belts, elevators, etc...

using UnityEngine;

public class MovingObject : GameBehaviourPersistent
{
    public float moveSpeed = 1f; //how fast the object should move
    public float turnSpeed = 10f; //how fast the object should turn
    public Transform[] t;        //all the points along the path
    public float timePause = 0;
    
    protected Transform myTransform;
    protected int currentIndex = 0;
    protected Vector3 dir;
    
    /// <summary>
    /// Captured in Awake before any saved state is restored, so the ID stays tied to where the
    /// object was placed in the scene.
    /// </summary>
    protected Vector3 posStart;
    protected Quaternion rotStart;
    
    /// <summary>
    /// Movement is held until Time.time passes this value, and it starts at 0 so the object moves
    /// at once.
    /// </summary>
    private float timeUnpaused = 0;
    
    protected static string PROP_POS = "Pos";
    protected static string PROP_ROT = "Rot";
    protected static string PROP_INDEX = "index";
    

    void Awake()
    {
        myTransform = transform;
        
        posStart = myTransform.position;
        rotStart = myTransform.rotation;
        
        GameMgr.registerGameBehaviour(this);
    }
    
    override public string generateID()
    {
        return ID_PREFIX + Application.loadedLevelName + "_" + gameObject.name + "_" + posStart.ToString("F1") + "_" + rotStart.ToString("F1");
    }

        
    public override void onGameInit(GameBehaviour.InitLevel initlevel)
    {
        // Saved state is applied only at init level THREE, and without a data table the object
        // keeps its scene pose.
        if (initlevel == InitLevel.THREE)
        {
            Debug.Log ("game init moving object");
            if ( hasDataTable() ) {
                DataTable dataTable = getDataTable();
                
                myTransform.position = dataTable.getVector3(PROP_POS);
                // Rotation is saved as Euler angles and rebuilt from them here.
                myTransform.rotation = Quaternion.Euler( dataTable.getVector3(PROP_ROT));
                
                // The index defaults to 0 when none was saved.
                currentIndex = dataTable.getInt(PROP_INDEX, 0);
                
                Debug.Log("Restore moving object index: " + currentIndex);
            }
        }
    }
    
    public override void onGameSave()
    {
        DataTable dataTable = getDataTable();
        
        dataTable.setVector3(PROP_POS, myTransform.position);
        dataTable.setVector3(PROP_ROT, myTransform.rotation.eulerAngles);
        dataTable.setInt(PROP_INDEX, currentIndex);
        
        Debug.Log("Save moving object index: " + currentIndex);
    }

    void Update()
    {
        dir = t[currentIndex].position - myTransform.position;

        if (Time.time > timeUnpaused)
        {
            // Frame time is capped at 0.2 seconds, so at moveSpeed 1 a 0.5-second frame moves the
            // object only 0.2 units.
            myTransform.position = myTransform.position + dir.normalized * moveSpeed * Mathf.Min (0.2f, Time.deltaTime);

            // A turnSpeed of 0 or less leaves the rotation untouched.
            if (turnSpeed > 0)
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * turnSpeed);


            // Within 0.05 units of the target, the object moves on to the next point and wraps to
            // 0 after the last one. With three points, index 2 goes back to 0.
            if (Vector3.Distance(myTransform.position, t[currentIndex].position) < 0.05f)
            {
                currentIndex++;
                if (currentIndex >= t.Length)
                {
                    currentIndex = 0;
                }

                if (timePause > 0)
                {
                    // The pause starts at arrival, so the object waits at each point before
                    // heading to the next.
                    timeUnpaused = Time.time + timePause;
                }
            }
        }
    }
}
