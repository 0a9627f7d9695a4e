using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named option variables with a fixed list of values (e.g. graphics quality). The chosen value is
/// kept in PlayerPrefs under the variable's name.
/// </summary>
public class GameVarMgr
{
	protected class OptionInt
	{
		public string[] displayValues;
		public int[] values;
		public int defaultValue;
	}

	protected static Dictionary<string, OptionInt> dictOptions = new Dictionary<string, OptionInt>();

	/// <summary>
	/// Registering a name again replaces its value list; the stored value stays.
	/// </summary>
	public static void registerOptionInt(string key, string[] displayValues, int[] values, int defaultValue)
	{
		OptionInt option = new OptionInt();
		option.displayValues = displayValues;
		option.values = values;
		option.defaultValue = defaultValue;
		dictOptions[key] = option;
	}

	public static bool isValidGameVar(string key)
	{
		return key != null && dictOptions.ContainsKey(key);
	}

	protected static int getValueIndex(string key, OptionInt option)
	{
		int value = PlayerPrefs.GetInt(key, option.defaultValue);
		for (int i = 0; i < option.values.Length; i++) {
			if (option.values[i] == value) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Moves to the next value, wrapping after the last. Unknown names are ignored.
	/// </summary>
	public static void cycleOptionVar(string key)
	{
		if (!isValidGameVar(key)) {
			Debug.LogWarning("cycleOptionVar: unknown game var " + key);
			return;
		}
		OptionInt option = dictOptions[key];
		int index = (getValueIndex(key, option) + 1) % option.values.Length;
		PlayerPrefs.SetInt(key, option.values[index]);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The display text of the current value.
	/// </summary>
	public static string getOptionDesc(string key)
	{
		if (!isValidGameVar(key)) {
			return string.Empty;
		}
		OptionInt option = dictOptions[key];
		return option.displayValues[getValueIndex(key, option)];
	}
}
