/*
 * Bounces an object along bounceOffset on a sine wave and keeps its elapsed time and local
 * position in the game's data table, so the motion resumes from there. It registers with GameMgr
 * in Awake, restores its state on the init callback at level THREE when a table exists, and writes
 * the state on the save callback.
 */
using UnityEngine;

public class BouncerPersistent : GameBehaviourPersistent 
{
	public static string PROP_ELAPSED_TIME = "BounceTime";
	public static string PROP_LOCAL_POS = "BouncePos";
	
	public Vector3 bounceOffset = Vector3.up;
	public float speed = 1f;
	public float phaseOffset;
	public bool halfMovement;
	
	protected Transform myTransform;
	
	
	
	private float factor;
	private float elapsedTime;
	
	void Awake()
	{
		// Without a GameMgr the component is never registered, so the load and save callbacks do
		// not reach it.
		if (GameMgr.instance==null) {
			return;
		}
		GameMgr.registerGameBehaviour(this);
	}
	
	public override void onGameInit(InitLevel initLevel)
	{
		if (initLevel==InitLevel.THREE && hasDataTable()) {
			DataTable data = getDataTable();
			myTransform.localPosition = data.getVector3(PROP_LOCAL_POS);
			elapsedTime = data.getFloat(PROP_ELAPSED_TIME);
		}
	}
	
	public override void onGameSave()
	{
		DataTable data = getDataTable();
		data.setFloat(PROP_ELAPSED_TIME, elapsedTime);
		data.setVector3(PROP_LOCAL_POS, myTransform.localPosition);
	}
	
	void Start ()
	{
		myTransform = transform;
	}
	
	void Update ()
	{
		elapsedTime += Time.deltaTime;
		factor = Mathf.Sin(phaseOffset + speed * elapsedTime) / 2f;
		// With halfMovement the positive half of the wave is cut to zero, so the object only moves
		// opposite bounceOffset; for example, a sine of 0.6 gives a factor of 0.3, which becomes
		// 0.
		if (halfMovement && factor>0f) {
			factor = 0f;
		}
		myTransform.localPosition = bounceOffset * factor;
	}
}
