/*
 * Stores a page's text per language code and reads it back, falling back to English; getText()
 * also passes the chosen text through LanguageMgr.getString.
 */
using System.Collections.Generic;

public class JournalPage
{
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();

	public void setText(string txt)
	{
		setText(LanguageMgr.ENGLISH, txt);
	}

	public void setText(string language, string txt)
	{
		// Dictionary.Add throws if this language already has text, so each language can be set
		// only once per page.
		dictText.Add(language, txt);
	}
	
	
	public string getText()
	{
		return LanguageMgr.getString(getText(LanguageMgr.currentLanguage));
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
