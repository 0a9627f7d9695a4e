/*
 * Keeps the set of recipes the player knows, stored as produced-item ids, which are also the keys
 * RecipeDefMgr uses. Recipes are added once and announced during play. They can be filtered by the
 * attribute of their definition. They are saved and loaded as one string list under the key
 * "Recipes".
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeMgr : GameBehaviour {
	public enum CraftStationId {
		NONE,
		COOKING_FIRE,
		FORGE,
		WORK_TABLE,
		ALCHEMY_LAB
	}
	
	protected List<string> listRecipes = new List<string>();
	
	private void Awake() {
		GameMgr.registerGameBehaviour(this);
	}

	public override void onGameInit(GameBehaviour.InitLevel initLevel) {
	}

	public void clear() {
		listRecipes.Clear();
	}

	public bool hasRecipe(string itemId) {
		if (listRecipes.Contains(itemId)) {
			return true;
		}
		return false;
	}

	public void addRecipe(string itemId) {
		addRecipe(itemId, true);
	}
	
	/// <summary>
	/// allowMessage lets callers add silently; even when it is true, the message appears only while
	/// the global state is PLAY.
	/// </summary>
	public void addRecipe(string itemId, bool allowMessage) {
		if (hasRecipe(itemId)) {
			return;
		}
		listRecipes.Add(itemId);
		
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY && allowMessage) {
			showRecipeMessage(itemId);
		}
	}
	
	public override void onGameTick() {
	}

	public void showRecipeMessage(string itemId) {
		GameEventLog.instance.onGameEvent("You learned to craft: " + ItemDefMgr.getItemDef(itemId).name, 
			MyGameMgr.getInstance().iconCraft);
	}
	
	public List<string> getRecipes() {
		return listRecipes;
	}
	
	public List<string> getRecipes(List<Attribute.AttributeId> atts) {
		List<string> result = new List<string>();
		foreach (string recipeId in listRecipes) {
			RecipeDef def = RecipeDefMgr.getRecipeDef(recipeId);
			// Known ids with no definition in RecipeDefMgr are left out of the filtered result
			// rather than failing.
			if (def != null && atts.Contains(def.attId)) {
				result.Add(recipeId);
			}
		}
		return result;
	}
	
	public List<string> getRecipes(Attribute.AttributeId attId) {
		List<string> result = new List<string>();
		foreach (string recipeId in listRecipes) {
			RecipeDef def = RecipeDefMgr.getRecipeDef(recipeId);
			if (def != null && def.attId == attId) {
				result.Add(recipeId);
			}
		}
		return result;
	}
	
	protected string getDataId(int index, string suffix) {
		return "Recipe." + index + "." + suffix;
	}
	
	// ********  SAVE/LOAD DATA ********
	public void saveData(DataTable dt) {
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, 
			"saving " + listRecipes.Count + " recipes");
		DataStringList dsl = new DataStringList();
		dsl.AddRange(listRecipes);
		dt.setDataStringList("Recipes", dsl); 
	}
	
	public void loadData(DataTable dt) {
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, 
			"loading recipes");
		DataStringList dsl = dt.getDataStringList("Recipes");
		// Replaces the known set with the saved one rather than merging.
		listRecipes.Clear();
		foreach (string recipeId in dsl) {
			listRecipes.Add(recipeId);
		}
	}

}
