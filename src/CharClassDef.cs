/*
 * Holds a character class's id, name, ability group names and descriptions per language.
 * getTextDesc falls back to the English text and then to null, and its no-argument form passes the
 * result through LanguageMgr.getString for the current language.
 */
using System.Collections.Generic;

public class CharClassDef
{
	public string id;
	public string name;
	
	protected Dictionary<string,string> dictTextDesc = new Dictionary<string, string>();	// language + desc
	
	public List<string> abilityGroups = new List<string>();
	
	public CharClassDef(string id, string name)
	{
		this.id   = id;
		this.name = name;
	}

	public void setTextDesc(string txt)
	{
		setTextDesc(LanguageMgr.ENGLISH,txt);
	}
	
	public void setTextDesc(string language, string txt)
	{
		// Dictionary.Add throws ArgumentException if text for this language was already set.
		dictTextDesc.Add(language,txt);
	}
	
	public string getTextDesc()
	{
		return LanguageMgr.getString(getTextDesc(LanguageMgr.currentLanguage));
	}
	
	public string getTextDesc(string lang)
	{
		if(dictTextDesc.ContainsKey(lang))
		{
			return dictTextDesc[lang];
		}
		else if(dictTextDesc.ContainsKey(LanguageMgr.ENGLISH))
		{
			return dictTextDesc[LanguageMgr.ENGLISH];
		}
		else
		{
			return null;
		}
	}
}
