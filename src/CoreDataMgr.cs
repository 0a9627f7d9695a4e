using UnityEngine;

/**
 * This class serves to provide the core data that drives the game.
 */
public class CoreDataMgr : MonoBehaviour
{
	public static DataMgr dataMgr;
	
	void Awake()
	{
		dataMgr = new DataMgr();
		
		FileMgr fileMgr = new FileMgr();
		dataMgr.loadFromStream(fileMgr.getCoreDataStream());
	}
}
