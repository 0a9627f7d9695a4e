/*
 * Describes one location: its id, group, map position, scene name, target object name and
 * fast-travel flag, plus text per language. Reading text falls back from the current language to
 * English and then to null. Unlike JournalPage, getText() returns the stored string as is, without
 * LanguageMgr.getString.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationDef 
{
    public string id;
	public string groupId;
    public Vector2 mapPos;
    public string sceneName;

	public string targetObjectName;
	public bool allowFastTravel = true;
	
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();

	
	public LocationDef(string id, float mapX, float mapY)
	{
        this.id = id;
        // The two map coordinates are packed into one Vector2, with mapX as x and mapY as y.
        mapPos = new Vector2(mapX,mapY);
	}

	public void setText(string txt)
	{
		setText(LanguageMgr.ENGLISH, txt);
	}

	public void setText(string language, string txt)
	{
		// Throws if text for this language was already set.
		dictText.Add(language, txt);
	}
	
	
	public string getText()
	{
		return getText(LanguageMgr.currentLanguage);
	}
	
	public string getText(string lang)
	{
		if (dictText.ContainsKey(lang))
		{
			return dictText[lang];
		}
		else if (dictText.ContainsKey(LanguageMgr.ENGLISH))
		{
			return dictText[LanguageMgr.ENGLISH];
		}
		
		return null;
	}

};
