using System.Collections.Generic;
using UnityEngine;

// associate text for game event with an id
public class GameFlagDef {
	
	// members
	public string id;		// id assoc with def
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();		// text of what's sent to game event log

	// constructor
	public GameFlagDef(string id) {
		this.id = id;
	}
	
	// set text using default language
	public void setText(string txt) {
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	// set text
	public void setText(string language, string txt) {
		// Setting the same language twice throws.
		dictText.Add(language, txt);
	}
	
	// get text using default language
	public string getText() {
		// The text found is passed through LanguageMgr.getString.
		return LanguageMgr.getString(getText(LanguageMgr.currentLanguage));
	}
	public string getText(string lang) {
		if (dictText.ContainsKey(lang)) {
			return dictText[lang];
		} 
		
		// Try English
		else if (dictText.ContainsKey(LanguageMgr.ENGLISH)) {
			return dictText[LanguageMgr.ENGLISH];
		}

		return null;
	}

}
