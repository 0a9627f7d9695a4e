using System.Collections.Generic;
using UnityEngine;

// Dialog section, contains a speaker, audio file and dialog text
public class DialogSection {
	
	// members
	public string speakerId;	// id of GameActor that is speaking this dialog, null will default to current NPC speaking
	public string voiceClipName;
	public string emoteGroup;
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();	// text of what is processed/spoken based on language

	// set voice filename
	public void setVoiceClipName(string s) {
		voiceClipName = s;
	}
	
	// set text using default language
	public void setText(string txt) {
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	// set text
	public void setText(string language, string txt) {
		// Adding the same language twice throws.
		dictText.Add(language, txt);
	}
	
	// get text using default language
	public string getText() {
		// The stored text is run through LanguageMgr.getString, so it may be a key rather than
		// literal text.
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
