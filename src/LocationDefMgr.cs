/*
 * Keeps location definitions in a static table keyed by id. The first definition added for an id
 * stays, and later ones are only logged. Lookup returns null for a null, empty or unknown id, and
 * logs only in the unknown case. The two list methods build a new list on each call, one with
 * every location and one filtered by group id.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationDefMgr 
{
    public static string[] resourceFiles = {
        "locations"
    };
	
	static Dictionary<string, LocationDef> dictLocationDef = new Dictionary<string, LocationDef>();
	
	public static void clearDefs()
	{
        dictLocationDef.Clear();
	}
	
	public static void addLocationDef( LocationDef def )
	{
		if(dictLocationDef.ContainsKey(def.id)) {
            UnityEngine.MonoBehaviour.print("Location definition already exists: "+def.id);
		} else {
			dictLocationDef.Add(def.id, def);
		}				
	}


	// NOTE: Might return null
	public static LocationDef getLocationDef(string id) 
	{
        if (id == null || id == string.Empty)
		{
			return null;
		}

		LocationDef def = null;
		if ( dictLocationDef.TryGetValue(id, out def) )
		{
			return def;
		}

		Debug.Log("Location def not found: " + id);
		return null;
	}
	
	public static List<LocationDef> getAllLocationDefs()
	{
        List<LocationDef> list = new List<LocationDef>();
        // The list order follows dictionary enumeration, which is not a defined order.
        foreach (KeyValuePair<string, LocationDef> kvp in dictLocationDef)
        {
            list.Add(kvp.Value);
        }

        return list;
	}

    public static List<LocationDef> getLocationDefsByGroupId(string groupId)
    {
        List<LocationDef> list = new List<LocationDef>();
        foreach (KeyValuePair<string, LocationDef> kvp in dictLocationDef)
        {
            // Plain string equality, so passing null for groupId returns every location whose
            // groupId was never set.
            if(kvp.Value.groupId == groupId)
            {
                list.Add(kvp.Value);
            }
        }

        return list;
    }
	
};
