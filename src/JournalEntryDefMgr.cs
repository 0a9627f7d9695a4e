/*
 * Holds journal entry definitions in a static table keyed by id, where the first definition added
 * for an id stays and later ones are only logged. Lookup returns null without logging for a null
 * or empty id, and logs before returning null for an unknown one.
 */
using System.Collections.Generic;

public class JournalEntryDefMgr 
{
    public static string[] resourceFiles = {
        "journalDatabase"
    };
	
	static Dictionary<string, JournalEntryDef> dictJournalEntryDef = new Dictionary<string, JournalEntryDef>();
	
	public static void clearDefs()
	{
        dictJournalEntryDef.Clear();
	}
	
	public static void addJournalEntryDef( JournalEntryDef def )
	{
		if(dictJournalEntryDef.ContainsKey(def.id)) {
            UnityEngine.MonoBehaviour.print("Journal Entry definition already exists: "+def.id);
		} else {
			dictJournalEntryDef.Add(def.id, def);
		}				
	}


	// NOTE: Might return null
	public static JournalEntryDef getJournalEntryDef(string id) 
	{
        if (id == null || id == string.Empty)
		{
			return null;
		}

		JournalEntryDef def = null;
		if ( dictJournalEntryDef.TryGetValue(id, out def) )
		{
			return def;
		}
		UnityEngine.Debug.Log("Journal Entry def not found: "+id);
		return null;
	}
	

};
