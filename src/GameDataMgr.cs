/*
 * Holds one shared DataMgr, replaced whenever this component wakes.
 */
using UnityEngine;

public class GameDataMgr : MonoBehaviour {
	/// <summary>
	/// Null until Awake runs; game saving and loading use it.
	/// </summary>
	public static DataMgr  dataMgr;
	private void Awake() {
		// dataMgr
		dataMgr = new DataMgr();
	}
}
