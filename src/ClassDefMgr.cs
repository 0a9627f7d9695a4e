/*
 * Keeps a static registry of character class definitions keyed by id. Duplicates are reported and
 * skipped, and a lookup returns null for a null, empty or unknown id, logging the unknown case.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassDefMgr
{
	public static string[]resourceFiles = {
		"classes"
		};
	
	static Dictionary<string,CharClassDef> dictClassDef = new Dictionary<string, CharClassDef>();
	
	public static void clearDefs()
	{
		dictClassDef.Clear();
	}
	
	public static void addClassDef(CharClassDef def)
	{
		if(dictClassDef.ContainsKey(def.id))
		{
			MonoBehaviour.print("Class definition already exists: " + def.id);
		}
		else
		{
			dictClassDef.Add(def.id,def);
		}
	}
	
	public static CharClassDef getCharClassDef(string id)
	{
		if(id == null || id == string.Empty)
		{
			return null;
		}
		
		CharClassDef item = null;
		if(dictClassDef.TryGetValue(id,out item))
		{
			return item;
		}
		
		Debug.Log("Class def not found: " + id);
		
		return null;
	}
	
	/// <summary>
	/// Returns a new list of every registered class in dictionary enumeration order, so callers may
	/// change it without touching the registry.
	/// </summary>
	public static List<CharClassDef> getCharClasses(string modelId)
	{
		List<CharClassDef> l = new List<CharClassDef>();
		
		foreach(KeyValuePair<string,CharClassDef> entry in dictClassDef)
		{
			l.Add(entry.Value);
		}
		
		return l;
	}
}
