using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The current language and the translation of interface strings. Definition texts are stored per
/// language key; getString translates fixed English strings through the table
/// Resources/Data/strings_&lt;language&gt; (elements with attributes key and text) when it exists.
/// </summary>
public class LanguageMgr
{
	public static string ENGLISH = "en";
	public static string GERMAN = "de";
	public static string FRENCH = "fr";
	public static string SPANISH = "es";

	public static string[] Languages = { ENGLISH, GERMAN, FRENCH, SPANISH };
	public static List<string> LanguageDesc = new List<string>() { "English", "Deutsch", "Français", "Español" };

	public static string currentLanguage = ENGLISH;

	protected static string RESOURCE_STRINGS = "Data/strings_";
	protected static Dictionary<string, string> dictStrings = new Dictionary<string, string>();

	/// <summary>
	/// Sets the language and stores its index as the language option.
	/// </summary>
	public static void setCurrentLanguage(string language)
	{
		int index = System.Array.IndexOf(Languages, language);
		if (index < 0) {
			Debug.LogWarning("unknown language: " + language);
			return;
		}
		PlayerPrefs.SetInt(MyGameMgr.OPTION_LANGUAGE, index);
		PlayerPrefs.Save();
		if (language == currentLanguage && dictStrings.Count > 0) {
			return;
		}
		currentLanguage = language;
		loadStrings(language);
	}

	protected static void loadStrings(string language)
	{
		dictStrings.Clear();
		if (language == ENGLISH) {
			return;
		}
		TextAsset ta = Resources.Load(RESOURCE_STRINGS + language) as TextAsset;
		if (ta == null) {
			return;
		}
		XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(ta.text));
		while (reader.Read()) {
			if (reader.NodeType == XmlNodeType.Element) {
				string key = reader.GetAttribute("key");
				string text = reader.GetAttribute("text");
				if (key != null && text != null) {
					dictStrings[key] = text;
				}
			}
		}
		reader.Close();
	}

	/// <summary>
	/// The current language's text for an English string; the string itself when there is none.
	/// </summary>
	public static string getString(string key)
	{
		string text;
		if (key != null && dictStrings.TryGetValue(key, out text)) {
			return text;
		}
		return key;
	}
}
