using UnityEngine;

/// <summary>
/// A GameBehaviour whose state lives in the DataTable named by its ID in GameDataMgr.dataMgr, so it
/// is written with the save game and read back after a load.
/// </summary>
public class GameBehaviourPersistent : GameBehaviour
{
	public static string ID_PREFIX = "GBP_";

	public string ID;		// data table id; generated on first use when not set

	/// <summary>
	/// The default id is the scene and object name, so it stays the same each time the scene loads.
	/// </summary>
	public virtual string generateID()
	{
		return ID_PREFIX + Application.loadedLevelName + "_" + gameObject.name;
	}

	protected string getID()
	{
		if (!Util.isValid(ID)) {
			ID = generateID();
		}
		return ID;
	}

	/// <summary>
	/// Creates the table when missing. Tables made here are persistent, so they reach the save file.
	/// </summary>
	public DataTable getDataTable()
	{
		DataTable dataTable = GameDataMgr.dataMgr.getDataTable(getID(), true);
		dataTable.persistent = true;
		return dataTable;
	}

	public bool hasDataTable()
	{
		return GameDataMgr.dataMgr.hasDataTable(getID());
	}
}
