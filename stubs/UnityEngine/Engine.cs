// Stand-in for the Unity player loop: the host API (scenes, frames, reset) and the object lifecycle behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static string PersistentDataPath = DefaultDataPath();
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;
		// Number of errors and exceptions logged since the last Reset.
		public static int ErrorCount;

		internal enum Wait { Frame, Seconds, Realtime, EndOfFrame, Routine, Operation }

		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal float rate;
			internal bool cancelled;
		}

		sealed class Callbacks
		{
			internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnDestroy, OnLevelWasLoaded;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pendingLevel;
		static bool inFrame;
		static bool inEndOfFrame;

		static readonly Dictionary<Type, Callbacks> callbackCache = new Dictionary<Type, Callbacks>();
		static readonly Dictionary<KeyValuePair<Type, string>, List<MethodInfo>> namedCache = new Dictionary<KeyValuePair<Type, string>, List<MethodInfo>>();

		static string DefaultDataPath()
		{
			// On Linux, Unity builds persistentDataPath from the company and product names under
			// the user's config folder. This stub uses the GAME_DATA_PATH variable when it is set
			// and not empty, and otherwise a fixed folder under the home directory.
			string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (!string.IsNullOrEmpty(path)) return path;
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "rpg-game");
		}

		internal static double time { get { return Time.timeValue; } }

		//--- host API

		public static void RegisterScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, build);
			else scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) RunFrame();
		}

		public static void RunFrame()
		{
			inFrame = true;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started || !Alive(b) || !b.isActiveAndEnabled) continue;
				b.started = true;
				MethodInfo start = CallbacksOf(b.GetType()).Start;
				if (start == null) continue;
				IEnumerator routine = Call(start, b) as IEnumerator;
				if (routine != null) StartCoroutine(b, routine, "Start");
			}
			// Physics.Step is called exactly once per frame, after the pending Start calls and
			// before Update. Unity runs its physics step at a fixed interval, which can mean zero
			// or several steps in one frame.
			Physics.Step();
			RunUpdates(false);
			RunInvokes();
			RunCoroutines();
			RunUpdates(true);
			inEndOfFrame = true;
			RunCoroutines();
			inEndOfFrame = false;
			RunDestroys();
			if (pendingLevel != null) LoadPendingLevel();
			objects.RemoveAll(o => o.destroyed || o.isAsset);
			behaviours.RemoveAll(b => b.destroyed);
			Time.Advance();
			Input.EndFrame();
			inFrame = false;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			pendingLevel = null;
			inFrame = inEndOfFrame = false;
			Resources.Clear();
			Time.Reset();
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			PlayerPrefs.Clear();
			Input.Clear();
			Physics.Reset();
			TouchScreenKeyboard.Last = null;
			QuitRequested = false;
			ErrorCount = 0;
		}

		//--- frame phases

		static void RunUpdates(bool late)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started || !Alive(b) || !b.isActiveAndEnabled) continue;
				Callbacks cb = CallbacksOf(b.GetType());
				MethodInfo m = late ? cb.LateUpdate : cb.Update;
				if (m != null) Call(m, b);
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				for (int n = 0; n < 100 && !e.cancelled && e.due <= time + 1e-6; n++)
				{
					MethodInfo m = FindNamed(e.owner.GetType(), e.method, false, null);
					if (m == null || e.rate <= 0f)
					{
						e.cancelled = true;
						invokes.Remove(e);
					}
					else e.due += e.rate;
					if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
					else Call(m, e.owner);
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Ready(c)) Step(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			if (inEndOfFrame) return c.wait == Wait.EndOfFrame && Time.frameCount >= c.resumeFrame;
			switch (c.wait)
			{
				case Wait.Frame: return Time.frameCount >= c.resumeFrame;
				case Wait.Seconds: return Time.frameCount >= c.resumeFrame && Time.timeValue >= c.resumeTime - 1e-6;
				case Wait.Realtime: return Time.frameCount >= c.resumeFrame && Time.realtimeValue >= c.resumeTime - 1e-6;
				case Wait.Routine: return ((Coroutine)c.waitTarget).done;
				case Wait.Operation: return ((AsyncOperation)c.waitTarget).isDone;
				default: return false;
			}
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> p in pendingDestroys.ToArray())
			{
				if (p.Value > time + 1e-6) continue;
				pendingDestroys.Remove(p);
				DestroyNow(p.Key);
			}
		}

		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			int index = scenes.FindIndex(s => s.Key == level);
			Application.loadedLevelName = level;
			Application.loadedLevel = index;
			// A name that was never registered still destroys the current root objects and sets
			// loadedLevel to -1, and the behaviours left alive still get OnLevelWasLoaded(-1).
			// Unity keeps the current scene when asked for a scene that is not in the build, and
			// logs an error.
			if (index < 0) Debug.LogWarning("Scene '" + level + "' is not registered: nothing was built.");
			else
			{
				try { scenes[index].Value(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!Alive(b) || !b.go.activeInHierarchy) continue;
				MethodInfo m = CallbacksOf(b.GetType()).OnLevelWasLoaded;
				if (m != null) Call(m, b, index);
			}
		}

		//--- lifecycle

		static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.dying && !b.go.destroyed && !b.go.dying; }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!go.destroyed && !go.isAsset) yield return go;
			}
		}

		// Brings every behaviour under root in line with its object's active state (Awake, OnEnable, OnDisable).
		internal static void Sync(GameObject root)
		{
			if (root.destroyed || root.isAsset) return;
			foreach (GameObject go in root.Subtree())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour) SyncBehaviour((MonoBehaviour)c);
				}
			}
		}

		internal static void SyncBehaviour(MonoBehaviour b)
		{
			GameObject go = b.go;
			if (b.destroyed || b.dying || go.destroyed || go.dying || go.isAsset) return;
			bool active = go.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				behaviours.Add(b);
				MethodInfo awake = CallbacksOf(b.GetType()).Awake;
				if (awake != null) Call(awake, b);
				if (b.destroyed || b.dying) return;
				active = go.activeInHierarchy;
			}
			bool on = b.awoken && active && b.enabledFlag;
			if (on != b.onEnabled)
			{
				b.onEnabled = on;
				MethodInfo m = on ? CallbacksOf(b.GetType()).OnEnable : CallbacksOf(b.GetType()).OnDisable;
				if (m != null) Call(m, b);
			}
			if (!active) StopRoutines(b);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed || obj.dying) return;
			if (obj is GameObject)
			{
				GameObject root = (GameObject)obj;
				List<GameObject> tree = root.Subtree();
				List<MonoBehaviour> scripts = new List<MonoBehaviour>();
				foreach (GameObject go in tree)
				{
					go.dying = true;
					foreach (Component c in go.components)
					{
						c.dying = true;
						if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
					}
				}
				foreach (MonoBehaviour b in scripts) Disable(b);
				foreach (MonoBehaviour b in scripts) LastCall(b, CallbacksOf(b.GetType()).OnDestroy, b.awoken);
				foreach (GameObject go in tree)
				{
					foreach (Component c in go.components) c.destroyed = true;
					go.destroyed = true;
				}
				Transform t = root.transform;
				if (t.parentTransform != null) t.parentTransform.children.Remove(t);
				t.parentTransform = null;
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				c.dying = true;
				if (c is MonoBehaviour)
				{
					MonoBehaviour b = (MonoBehaviour)c;
					Disable(b);
					LastCall(b, CallbacksOf(b.GetType()).OnDestroy, b.awoken);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
			{
				obj.dying = true;
				if (obj is ScriptableObject)
				{
					Callbacks cb = CallbacksOf(obj.GetType());
					LastCall(obj, cb.OnDisable, true);
					LastCall(obj, cb.OnDestroy, true);
				}
				obj.destroyed = true;
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.onEnabled)
			{
				b.onEnabled = false;
				LastCall(b, CallbacksOf(b.GetType()).OnDisable, true);
			}
			StopRoutines(b);
		}

		static void LastCall(object target, MethodInfo m, bool when)
		{
			if (when && m != null) Call(m, target);
		}

		// Creates a ScriptableObject's or a stand-in's life: Awake then OnEnable.
		internal static void AwakeAsset(Object obj)
		{
			Callbacks cb = CallbacksOf(obj.GetType());
			if (cb.Awake != null) Call(cb.Awake, obj);
			if (cb.OnEnable != null) Call(cb.OnEnable, obj);
		}

		internal static void MakeAsset(GameObject go)
		{
			foreach (GameObject g in go.Subtree()) g.isAsset = true;
		}

		//--- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner || owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo m = FindNamed(owner.GetType(), methodName, hasValue, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Call(m, owner, ArgsFor(m, value)) as IEnumerator;
			return routine == null ? null : StartCoroutine(owner, routine, methodName);
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine w in coroutines.ToArray())
				{
					if (!w.done && w.wait == Wait.Routine && w.waitTarget == c) Step(w);
				}
				return;
			}
			object y = c.routine.Current;
			// A coroutine that yields outside a frame (host code) resumes in the next frame run.
			c.resumeFrame = inFrame ? Time.frameCount + 1 : Time.frameCount;
			c.wait = Wait.Frame;
			if (y is WaitForSeconds)
			{
				c.wait = Wait.Seconds;
				c.resumeTime = Time.timeValue + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForSecondsRealtime)
			{
				c.wait = Wait.Realtime;
				c.resumeTime = Time.realtimeValue + ((WaitForSecondsRealtime)y).waitTime;
			}
			else if (y is WaitForEndOfFrame)
			{
				c.wait = Wait.EndOfFrame;
				c.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (y is Coroutine)
			{
				c.wait = Wait.Routine;
				c.waitTarget = y;
			}
			else if (y is IEnumerator)
			{
				Coroutine inner = StartCoroutine(c.owner, (IEnumerator)y, null);
				if (inner != null)
				{
					c.wait = Wait.Routine;
					c.waitTarget = inner;
				}
			}
			else if (y is AsyncOperation)
			{
				c.wait = Wait.Operation;
				c.waitTarget = y;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (ReferenceEquals(c.owner, owner) && match(c))
				{
					c.done = true;
					coroutines.Remove(c);
				}
			}
		}

		static void StopRoutines(MonoBehaviour b)
		{
			StopCoroutines(b, c => true);
			CancelInvokes(b, null);
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = methodName;
			e.due = Engine.time + time;
			e.rate = repeatRate;
			invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName))
				{
					e.cancelled = true;
					invokes.Remove(e);
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return invokes.Exists(e => ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName));
		}

		//--- reflection

		static Callbacks CallbacksOf(Type t)
		{
			Callbacks cb;
			if (callbackCache.TryGetValue(t, out cb)) return cb;
			cb = new Callbacks();
			cb.Awake = FindCallback(t, "Awake", Type.EmptyTypes);
			cb.OnEnable = FindCallback(t, "OnEnable", Type.EmptyTypes);
			cb.OnDisable = FindCallback(t, "OnDisable", Type.EmptyTypes);
			cb.Start = FindCallback(t, "Start", Type.EmptyTypes);
			cb.Update = FindCallback(t, "Update", Type.EmptyTypes);
			cb.LateUpdate = FindCallback(t, "LateUpdate", Type.EmptyTypes);
			cb.OnDestroy = FindCallback(t, "OnDestroy", Type.EmptyTypes);
			cb.OnLevelWasLoaded = FindCallback(t, "OnLevelWasLoaded", new Type[] { typeof(int) });
			callbackCache[t] = cb;
			return cb;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo FindCallback(Type t, string name, Type[] parameters)
		{
			for (; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, DeclaredInstance, null, parameters, null);
				if (m != null) return m;
			}
			return null;
		}

		// The methods of that name with at most one parameter, most derived first.
		static List<MethodInfo> MethodsNamed(Type t, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name);
			List<MethodInfo> list;
			if (namedCache.TryGetValue(key, out list)) return list;
			list = new List<MethodInfo>();
			for (Type bt = t; bt != null && !IsEngineBase(bt); bt = bt.BaseType)
			{
				foreach (MethodInfo m in bt.GetMethods(DeclaredInstance))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				}
			}
			namedCache[key] = list;
			return list;
		}

		// A message with a value prefers a method taking it, then one taking nothing; without a value the reverse.
		static MethodInfo FindNamed(Type t, string name, bool hasValue, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in MethodsNamed(t, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || !hasValue : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return hasValue ? one ?? none : none ?? one;
		}

		static object[] ArgsFor(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			if (value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
			return new object[] { value };
		}

		internal static bool CallNamed(object target, string name, object value, bool hasValue)
		{
			MethodInfo m = FindNamed(target.GetType(), name, hasValue, value);
			if (m == null) return false;
			Call(m, target, ArgsFor(m, value));
			return true;
		}

		static object Call(MethodInfo m, object target, params object[] args)
		{
			try { return m.Invoke(target, args != null && args.Length == 0 ? null : args); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
