// Stand-in for the Unity engine's Object (names, ids, "fake null" after Destroy, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;

		int instanceId = ++nextInstanceId;
		string objName = "";
		internal bool destroyed;
		internal bool dying;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed Object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		/// <summary>
		/// Here an Object equals only itself, or null once it is destroyed; the engine's Equals
		/// treats any two destroyed Objects as equal, as == above does, while here two distinct
		/// destroyed Objects are unequal.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other is null && destroyed); }

		public override int GetHashCode() { return instanceId; }

		//--- Destroy

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.time + Math.Max(0f, t)));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is null) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go is null && target is Component) go = ((Component)target).gameObject;
			if (go is null || go.destroyed) return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		//--- Find

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			// Typed like the engine's, so the result can be cast to T[].
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			found.CopyTo(result);
			return result;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		//--- Instantiate

		public static Object Instantiate(Object original) { return Clone(original, null, false, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, null, false, new KeyValuePair<Vector3, Quaternion>(position, rotation));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Clone(original, parent, false, new KeyValuePair<Vector3, Quaternion>(position, rotation));
		}

		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Clone(original, parent, instantiateInWorldSpace, null);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }

		// Clones a GameObject hierarchy (or a component's GameObject), or member-wise any other Object.
		static Object Clone(Object original, Transform parent, bool worldStays, KeyValuePair<Vector3, Quaternion>? pose)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot is null && original is Component) srcRoot = ((Component)original).gameObject;
			if (srcRoot is null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.ResetIdentity();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(srcRoot, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			root.name = srcRoot.name + "(Clone)";
			Transform t = root.transform;
			if (parent != null) t.Reparent(parent, worldStays);
			if (pose.HasValue)
			{
				t.position = pose.Value.Key;
				t.rotation = pose.Value.Value;
			}
			Engine.Sync(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfFlag = src.activeSelfFlag;
			Transform st = src.transform, dt = dst.transform;
			dt.localPos = st.localPos;
			dt.localRot = st.localRot;
			dt.localScl = st.localScl;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = dst;
				if (c is Behaviour) ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children.ToArray())
			{
				CloneTree(child.gameObject, map).transform.AttachTo(dt);
			}
			return dst;
		}

		// Copies the fields the game's (or a plug-in's) class chain declares, as the engine's serializer would:
		// values, strings, Objects (references into the cloned hierarchy point at the clones), arrays, lists and
		// [Serializable] objects (copied); other objects (dictionaries, delegates, plain classes) keep the clone's own value.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
			{
				// This copies every declared instance field, public or private, with no regard to
				// [SerializeField], [NonSerialized] or readonly; the engine copies only public
				// fields and [SerializeField] private ones that are not readonly or marked
				// [NonSerialized], so state the engine would leave at its initial value comes
				// across to the clone here.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(src);
					if (value == null || IsCopied(value.GetType())) f.SetValue(dst, CopyValue(value, map));
				}
			}
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static bool IsCopied(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || IsList(t) || IsSerializableClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array copy = (Array)src.Clone();
				map[value] = copy;
				if (t.GetArrayRank() == 1 && !t.GetElementType().IsValueType)
				{
					for (int i = 0; i < src.Length; i++) copy.SetValue(CopyValue(src.GetValue(i), map), i);
				}
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[value] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(copy, CopyValue(f.GetValue(value), map));
					}
				}
				return copy;
			}
			return value;
		}

		void ResetIdentity()
		{
			instanceId = ++nextInstanceId;
			destroyed = false;
			dying = false;
		}
	}
}
