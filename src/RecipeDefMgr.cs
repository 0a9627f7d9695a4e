/*
 * Holds every RecipeDef in one static dictionary keyed by the id of the item it produces.
 * RecipeMgr and QuestMgr use it to look up the definition behind a recipe id.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[] { "recipes", "recipesOther" };
	static Dictionary<string, RecipeDef> dictRecipeDef = new Dictionary<string, RecipeDef>();

	void Awake () {
	}

	public static void clearDefs() {
		dictRecipeDef.Clear();
	}

	public static void addRecipeDef(RecipeDef def) {
		// Keyed by the produced item id, so a second recipe for the same item is reported and
		// dropped, and the first one loaded wins.
		if (dictRecipeDef.ContainsKey(def.itemId)) {
			print("Recipe definition already exists for item " + def.itemId);
			return;
		}
		dictRecipeDef.Add(def.itemId, def);
	}

	public static RecipeDef getRecipeDef(string id) {
		// Null or empty ids return null without a log; any other unknown id is logged and also
		// returns null.
		if (id == null || id == string.Empty) {
			return null;
		}
		
		RecipeDef result = null;
		if (dictRecipeDef.TryGetValue(id, out result)) {
			return result;
		}
		print("Recipe def not found: " + id);
		return null;
	}
	
	public static List<RecipeDef> getAllRecipes() {
		// Builds a new list each call, in dictionary enumeration order, so callers can change it
		// without touching the stored definitions.
		List<RecipeDef> result = new List<RecipeDef>();
		foreach(KeyValuePair<string, RecipeDef> keyPair in dictRecipeDef) {
			result.Add(keyPair.Value);
		}
		return result;
	}
}
