// Stand-in for the Unity engine's GameObject (active state, tag, layer, components, messages, scene queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		readonly Transform ownTransform;

		/// <summary>
		/// Any string can be stored as a tag and compared here. Unity accepts only tags defined in
		/// the project: setting an undefined tag throws a UnityException, and CompareTag with one
		/// logs an error.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			Engine.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
				{
					if (!t.go.activeSelfFlag) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.Sync(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		//--- components

		public Component AddComponent(Type componentType)
		{
			if (destroyed || componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent failed: " + componentType + " on " + name);
				return null;
			}
			if (componentType == typeof(Transform)) return ownTransform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.SyncBehaviour((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found, false, false);
			return Typed(type, found);
		}

		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, found, true, includeInactive);
			return Typed(type, found);
		}

		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = ownTransform; t != null; t = t.parentTransform)
			{
				if (!t.go.activeInHierarchy) continue;
				Component c = t.go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		void Collect(Type type, List<Component> found, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			if (!children) return;
			foreach (Transform child in ownTransform.children)
			{
				child.go.Collect(type, found, true, includeInactive);
			}
		}

		// Typed like the engine's, so the result can be cast to the asked component type's array.
		static Component[] Typed(Type type, List<Component> found)
		{
			Component[] result = typeof(Component).IsAssignableFrom(type) ? (Component[])Array.CreateInstance(type, found.Count) : new Component[found.Count];
			found.CopyTo(result);
			return result;
		}

		static T[] Cast<T>(Component[] all)
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
			return result;
		}

		// This object and all its descendants, parents before children.
		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(list);
			return list;
		}

		void AddSubtree(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in ownTransform.children) child.go.AddSubtree(list);
		}

		//--- messages

		public void SendMessage(string methodName) { Message(methodName, null, false, SendMessageOptions.RequireReceiver, false); }

		public void SendMessage(string methodName, object value) { Message(methodName, value, true, SendMessageOptions.RequireReceiver, false); }

		public void SendMessage(string methodName, SendMessageOptions options) { Message(methodName, null, false, options, false); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, true, options, false); }

		public void BroadcastMessage(string methodName) { Message(methodName, null, false, SendMessageOptions.RequireReceiver, true); }

		public void BroadcastMessage(string methodName, object value) { Message(methodName, value, true, SendMessageOptions.RequireReceiver, true); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { Message(methodName, null, false, options, true); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, true, options, true); }

		// Calls the named method on every MonoBehaviour of this active object (and of its active children when broadcasting).
		void Message(string methodName, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			bool received = false;
			List<GameObject> targets = broadcast ? Subtree() : new List<GameObject> { this };
			foreach (GameObject go in targets)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					if (Engine.CallNamed(c, methodName, value, hasValue)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		//--- scene queries

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.name == parts[parts.Length - 1] && go.activeInHierarchy && MatchesPath(go, parts, fromRoot)) return go;
			}
			return null;
		}

		static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
		{
			Transform t = go.transform;
			int first = fromRoot ? 1 : 0;
			for (int i = parts.Length - 1; i >= first; i--)
			{
				if (t == null || t.go.name != parts[i]) return false;
				t = t.parentTransform;
			}
			return !fromRoot || t == null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, whereas Unity throws a
		/// UnityException for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}
	}
}
