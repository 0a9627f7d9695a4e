/*
 * Keeps every item definition in one static table keyed by id, which all callers share. clearDefs
 * empties the table and addItemDef fills it. For a repeated id the first definition stays and
 * later ones are only logged. getItemDef returns null for a null or unknown id. The fill methods
 * and getAll copy the table's current contents into an inventory, a loot definition or a new list,
 * so anything added later is not included.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDefMgr : MonoBehaviour
{
    public static string[] resourceFiles = {
        "itemsDatabase",
        "itemsOther"
    };

    public static string RESOURCE_BASE_EQUIP = "itemsEquip/";
    public static string RESOURCE_GUI_BASE = "itemsGui/";
    public static string RESOURCE_WORLD_BASE = "itemsWorld/";
    public static string RESOURCE_BASE_ICONS = "icons/";

    /// <summary>
    /// Static, so the table outlives any scene or component instance until clearDefs is called.
    /// </summary>
    static Dictionary<string,ItemDef> dictItemDef = new Dictionary<string, ItemDef>();

    void Awake()
    {
    }

    // ------------------------------------------------
    // Icons
    // ------------------------------------------------

    public static Texture getGuiIconTextureBlank()
    {
        // The `as` cast yields null when the resource is missing or is not a Texture.
        return Resources.Load(RESOURCE_BASE_ICONS + "iconBlank") as Texture;
    }

    public static Texture getGuiIconTextureEmpty()
    {
        return Resources.Load(RESOURCE_BASE_ICONS + "iconEmpty") as Texture;
    }

    // ------------------------------------------------
    // Item definitions
    // ------------------------------------------------
    
    public static void clearDefs()
    {
        dictItemDef.Clear();
    }

    public static void addItemDef(ItemDef def)
    {
        // The first definition registered for an id wins; a later one with the same id is dropped
        // after the log line.
        if(dictItemDef.ContainsKey(def.id)) {
            print("Item definition already exists for Item "+def.id);
        } else {
            dictItemDef.Add(def.id, def);
        }
    }


    // NOTE: Might return null
    public static ItemDef getItemDef(string id)
    {
        // This early return matters because Dictionary.TryGetValue throws on a null key.
        if(id == null) {
            return null;
        }

        ItemDef def = null;

        if( dictItemDef.TryGetValue(id, out def) )
        {
            return def;
        }

        print("no item definition found: " + id);
        return null;
    }

    public static void fillAll(Inventory inventory)
    {
        foreach(KeyValuePair<string,ItemDef> kvp in dictItemDef) {
            inventory.addItemInstance( kvp.Value );
        }
    }

    public static void fillAll(LootDef lootDef)
    {
        foreach(KeyValuePair<string,ItemDef> kvp in dictItemDef)
        {
            // Each item becomes its own LootItemDef, which that constructor sets to quantity 1 and
            // a 100 percent chance.
            lootDef.addLootItemDef( new LootItemDef(kvp.Value.id));
        }
    }
    
    public static void fillByType(LootDef lootDef,ItemDef.ItemType itemType)
    {
        foreach(KeyValuePair<string,ItemDef> kvp in dictItemDef)
        {
            // Only items whose type equals itemType are added; items of any other type are
            // skipped.
            if(kvp.Value.type == itemType) {
                lootDef.addLootItemDef( new LootItemDef(kvp.Value.id));
            }
        }
    }

    public static List<ItemDef> getAll()
    {
        // A fresh list on each call, so callers can change it without touching the table; the
        // order follows dictionary enumeration, which is not defined.
        List<ItemDef> list = new List<ItemDef>();

        foreach ( KeyValuePair<string,ItemDef> kvp in dictItemDef )
        {
            list.Add(kvp.Value);
        }

        return list;
    }


} // class
