// Stand-in for the Unity engine's PlayerPrefs (key/value settings kept in a plain file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		/// <summary>
		/// The stub keeps every key in this one text file under the persistent data path, where
		/// Unity stores PlayerPrefs in the registry on Windows and in a plist on macOS.
		/// </summary>
		static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		// Values load again, from the persistentDataPath then in effect, at their next use.
		internal static void Clear()
		{
			values = null;
		}

		// One line a key: type letter (i, f, s), tab, escaped key, tab, escaped value.
		static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[key] = text;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.PersistentDataPath);
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Values)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string text = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					if (c == 't') c = '\t';
					else if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }
	}
}
