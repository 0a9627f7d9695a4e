/*
 * Plain data for crafting: RecipeDef names the item produced, the minimum skill and the attribute
 * it is tied to, plus a list of RecipeItem ingredients, each an item id and quantity.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeItem {
	public string itemId;
	public int quantity;
	
	public RecipeItem(string itemId, int quantity) {
		this.itemId = itemId;
		this.quantity = quantity;
	}
	
}

public class RecipeDef : DataDef {

	public string itemId;
	public int minSkill;
	public Attribute.AttributeId attId;
	public List<RecipeItem> listRecipeItems = new List<RecipeItem>();
	
	public RecipeDef()  {
	}
	
	public RecipeDef(string itemId, int minSkill, Attribute.AttributeId attId) {
		this.itemId = itemId;
		this.minSkill = minSkill;
		this.attId = attId;
	}
	
	/// <summary>
	/// Ingredients keep the order they are added in; repeated ids are not merged.
	/// </summary>
	public void addItemRecipeId(string id, int quantity) {
		listRecipeItems.Add(new RecipeItem(id, quantity));
	}
}
