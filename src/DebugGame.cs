/*
 * Lets a game scene be started on its own. When no GameMgr instance exists, Start copies this
 * object's position, y facing and inspector fields into GameConfig's debug settings and adds an
 * AudioListener. Update then loads the "StartGame" scene once 100 frames have passed. This
 * object's own camera is disabled in either case.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable so that arrays of these can be edited in the inspector on DebugGame.
/// </summary>
[Serializable]
public class QuestDebug
{
	public string questId;
	public string [] activeSteps;
	public bool isCompleted = false;
}

public class DebugGame : MonoBehaviour 
{
	public QuestDebug[] questDebugData;
	public string[] items;
	
	public int startLevel = 10;
	public string classId = "Warrior";
	public string modelName = "humanMale";
	public int startReputation = 350; 
	
	int framecount = 0;
	
	void Start()
	{
		if ( GameMgr.instance == null )
		{		
			// These values are captured before the switch to "StartGame"; only the y rotation of
			// the facing is kept.
			GameConfig.DEBUG_GAME_START_SCENE = Application.loadedLevelName;
			GameConfig.DEBUG_GAME_START_POS = this.gameObject.transform.position;
			GameConfig.DEBUG_GAME_START_FACING = this.gameObject.transform.eulerAngles.y;
			GameConfig.DEBUG_GAME_START_LEVEL = startLevel;
			GameConfig.DEBUG_GAME_CLASS_ID = classId;
			GameConfig.DEBUG_GAME_MODEL_NAME = modelName;
			GameConfig.debugQuestData = questDebugData;
			GameConfig.debugItems = items;
			GameConfig.debugReputation = startReputation;
		}
		
		
	
		if (GameMgr.instance == null )
		{
			if ( this.gameObject.GetComponent<AudioListener>() == null )
			{
				this.gameObject.AddComponent<AudioListener>();
			}
		}
		
		// Runs whether or not GameMgr exists, so this object's camera never renders.
		if ( GetComponent<Camera>() != null )
			GetComponent<Camera>().enabled = false;
	}
	
	void Update()
	{
		if (GameMgr.instance == null )
		{
			framecount++;
			
			// Frames are counted only while GameMgr is absent, and the equality test requests the
			// scene switch exactly once.
			if ( framecount == 100 )
			{
				Application.LoadLevel(	"StartGame" );
			}
			
		}		
		
	}
	
	/// <summary>
	/// Waits one second and then three more frames before loading "StartGame".
	/// </summary>
	private IEnumerator doStartDebug()
	{
		yield return new WaitForSeconds(1.0f);
		yield return null;
		yield return null;
		yield return null;		
		
		Application.LoadLevel(	"StartGame" );
	
	}
	
	
	
	/// <summary>
	/// Draws a green wire sphere of radius 1 at this object's position, so the debug start point
	/// shows in the scene view.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, 1.0f);
	}

}
