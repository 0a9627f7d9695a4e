using System.Collections.Generic;
using UnityEngine;

public class GameFlagDefMgr {

	public static string[] resourceFiles = new string[] {"gameFlags"};		// resource files contain game flag defs

	// members
	private static Dictionary<string, GameFlagDef> dictGameFlagDef = new Dictionary<string, GameFlagDef>();	// id to def
	

	// clear defined data
	public static void clearDefs() {
		dictGameFlagDef.Clear();
	}
	
	// add game flag def
	public static void addGameFlagDef(GameFlagDef def) {
		// The first def wins; duplicates are only logged.
		if (dictGameFlagDef.ContainsKey(def.id)) {
			MonoBehaviour.print("Location definition already exists: " + def.id);
		} else {
			dictGameFlagDef.Add(def.id, def);
		}
	}
	
	// retrieve game flag def
	public static GameFlagDef getGameFlagDef(string id) {
		// Null and empty ids return null without a log.
		if (id == null || id == string.Empty) {
			return null;
		}

		// ensure game flag def exists
		GameFlagDef def = null;
		if (dictGameFlagDef.TryGetValue(id, out def)) {
			return def;
		} else {
			Debug.Log("Location def not found: " + id);
		}

		return null;
	}
}
