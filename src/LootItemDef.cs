/*
 * One loot entry: a list of item ids with a quantity and a percent chance. Both default to 1 and
 * 100, except that the two-argument constructor sets the chance.
 */
using System.Collections.Generic;

public class LootItemDef : DataDef
{
    public int quantity;
    public int percentChance;

    public List<string> itemDefIds = new List<string>();

	public LootItemDef()
	{
		quantity = 1;
		percentChance = 100;
	}

	public LootItemDef(string itemDefId)
	{
		addItemDefId(itemDefId);
		quantity = 1;
		percentChance = 100;
	}

	public LootItemDef(string itemDefId, int percentChance)
	{
		addItemDefId(itemDefId);
		quantity = 1;
		this.percentChance = percentChance;
	}

	public void addItemDefId(string id)
	{
		itemDefIds.Add(id);
	}

};
