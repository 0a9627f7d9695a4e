/*
 * Keeps loot definitions in a static table keyed by id. When this component starts, it creates an
 * auto-expanding object pool named by POOL_LOOT_CONTAINER from the LootContainer prefab.
 * createCustomLootDefs adds an "Empty" and an "All" loot definition. "All" is filled from
 * ItemDefMgr at call time, so items must already be loaded. verifyLootItems then checks that every
 * item id named by any loot definition resolves to an item definition.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootDefMgr : MonoBehaviour
{
    public static string[] resourceFiles = {
        "lootDatabase",
        "lootOther"
    };

    public static string POOL_LOOT_CONTAINER = "LootContainer";

	static Dictionary<string,LootDef> dictLootDef = new Dictionary<string, LootDef>();
	
	public static void clearDefs()
	{
        dictLootDef.Clear();
	}

    void Start()
    {
        GameObject lootPrefab = Resources.Load("Prefabs/LootContainer") as GameObject;
        ObjectPool pool = ObjectPoolMgr.instance.createObjectPool(POOL_LOOT_CONTAINER, lootPrefab, 3);
        pool.autoExpand = true;
        pool.reset();
    }

	
	public static void createCustomLootDefs()
	{
		// Create a loot def that has no loot
		LootDef lootDef = new LootDef("Empty", 0, 0);
		addLootDef(lootDef);

		// Create a loot def that has all possible loot - 1 copy each - 100% chance of everything
		lootDef = new LootDef("All", 100, 100);
        // Holds only the items registered when this runs; items added to ItemDefMgr later are
        // missing from "All".
        ItemDefMgr.fillAll(lootDef);
        addLootDef(lootDef);
	}

	public static void addLootDef(LootDef def)
	{
        if (dictLootDef.ContainsKey(def.id))
        {
            print("Loot definition already exists for Loot " + def.id);
        }
        else
        {
            dictLootDef.Add(def.id, def);
        }
	}


	public static LootDef getLootDef(string id) 
	{
        if (id == null || id == string.Empty) 
		{
			return null;
		}
		
		// Unlike the null and empty case, an unknown id is not caught here: the indexer throws
		// KeyNotFoundException.
		return dictLootDef[id];
	}

	// Called after items are loaded.
	//
	public static bool verifyLootItems()
	{
		foreach(KeyValuePair<string,LootDef> kvp in dictLootDef) 
		{
			foreach(LootItemDef lootItemDef in kvp.Value.listLootItems) 
			{
                foreach(string itemDefId in lootItemDef.itemDefIds) 
                {
    				ItemDef def = ItemDefMgr.getItemDef( itemDefId );
    				if(def == null) 
    				{
    					// Stops at the first unresolved id; ItemDefMgr.getItemDef has already
    					// logged which id it was.
    					return false;
    				}
                }
			}	
		}
		
		return true;		
	}


};
