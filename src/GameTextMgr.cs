using UnityEngine;
using System.Collections.Generic;

public class GameTextMgr {

	public static string[] resourceFiles = new string[] {"gameText"};		// resource files contain game text defs

	// members
	private static Dictionary<string, GameTextDef> dictGameTextDef = new Dictionary<string, GameTextDef>();	// id to def
	

	// clear defined data
	public static void clearDefs() {
		dictGameTextDef.Clear();
	}
	
	// add game text def
	public static void addGameTextDef(GameTextDef def) {
		// The first def wins; a duplicate is logged as an error.
		if (dictGameTextDef.ContainsKey(def.id)) {
			Debug.LogError("Game Text definition already exists: " + def.id);
		} else {
			dictGameTextDef.Add(def.id, def);
		}
	}
	
	// retrieve game text def
	public static GameTextDef getGameTextDef(string id) {
		// Null and empty ids return null without an error.
		if (id == null || id == string.Empty) {
			return null;
		}

		// ensure game text def exists
		GameTextDef def = null;
		if (dictGameTextDef.TryGetValue(id, out def)) {
			return def;
		} else {
			Debug.LogError("Game Text def not found: " + id);
		}

		return null;
	}
}
