// Stand-in for the Unity engine's ScriptableObject (a data object outside the scene; Awake and OnEnable run on creation).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		public static ScriptableObject CreateInstance(string className)
		{
			Type type;
			if (!typesByName.TryGetValue(className, out type))
			{
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = asm.GetType(className, false);
					if (type != null && typeof(ScriptableObject).IsAssignableFrom(type)) break;
					type = null;
				}
				if (type != null) typesByName[className] = type;
			}
			if (type == null)
			{
				Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(type);
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Debug.LogError("Instance of " + type + " couldn't be created: not a ScriptableObject type.");
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.AwakeAsset(so);
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
