// Stand-in for the Unity engine's Resources: files under Engine.ResourcesPath load as TextAssets, missing art as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// Path prefix -> type of the blank placeholder made for a missing asset (longest prefix wins; null: Load returns null;
		// a component type: a prefab GameObject carrying it).
		public static Dictionary<string, Type> PlaceholderTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Data/", null },
			{ "icons/", typeof(Texture2D) },
			{ "iconsAbility/", typeof(Texture2D) },
			{ "maps/", typeof(Texture2D) },
			{ "materials/", typeof(Material) },
			{ "voiceDialog/", typeof(AudioClip) },
			{ "audio/", typeof(AudioClip) },
		};

		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// A file that is found always loads as a TextAsset of its raw bytes, whatever its
		/// extension. A missing path gives a placeholder unless its longest matching prefix maps to
		/// null. Unity returns null for a missing asset and loads a found one as its imported asset
		/// type.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset) && asset) return asset;
			string file = FindFile(path);
			if (file != null)
			{
				asset = new TextAsset(File.ReadAllBytes(file));
				asset.name = Path.GetFileNameWithoutExtension(file);
			}
			else asset = Placeholder(path);
			if (asset is null) return null;
			loaded[path] = asset;
			return asset;
		}

		/// <summary>
		/// This stub only drops destroyed entries from the cache and hands back an operation that
		/// is already done. Unity unloads assets that nothing references, and the operation
		/// finishes asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			foreach (string key in new List<string>(loaded.Keys))
			{
				if (!loaded[key]) loaded.Remove(key);
			}
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
			return op;
		}

		internal static void Clear()
		{
			foreach (Object asset in loaded.Values)
			{
				asset.destroyed = true;
				GameObject go = asset as GameObject;
				if (go is null) continue;
				foreach (GameObject g in go.Subtree())
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			loaded.Clear();
		}

		// Resources/<path>.<any extension> (or without extension); folder and file names match exactly first, else ignoring case.
		static string FindFile(string path)
		{
			string dir = Engine.ResourcesPath;
			string[] parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i], false);
				if (dir == null) return null;
			}
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			return Match(files, parts[parts.Length - 1], true);
		}

		static string Match(string[] entries, string name, bool dropExtension)
		{
			foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
			{
				foreach (string e in entries)
				{
					string entry = Path.GetFileName(e);
					if (string.Equals(entry, name, cmp) || (dropExtension && string.Equals(Path.GetFileNameWithoutExtension(entry), name, cmp))) return e;
				}
			}
			return null;
		}

		static Object Placeholder(string path)
		{
			Type type = typeof(GameObject);
			int best = -1;
			foreach (KeyValuePair<string, Type> p in PlaceholderTypes)
			{
				if (p.Key.Length > best && path.StartsWith(p.Key, StringComparison.OrdinalIgnoreCase))
				{
					best = p.Key.Length;
					type = p.Value;
				}
			}
			if (type == null) return null;
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name);
				Engine.MakeAsset(go);
				// a prefab loads as its GameObject; its component's serialized arrays are empty, not null
				if (type != typeof(GameObject))
				{
					Component c = go.AddComponent(type);
					foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
					{
						if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					}
				}
				return go;
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
