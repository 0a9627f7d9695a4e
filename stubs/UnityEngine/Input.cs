// Stand-in for the Unity engine's Input: no device; the host injects keys, buttons, axes, mouse and touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly HashSet<string> buttonsBefore = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] currentTouches = new Touch[0];
		static Vector3 mouse;

		//--- host injection (kept until changed; *Down/*Up compare with the previous frame)

		public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }

		public static void SetMouse(Vector3 position, bool button0Down)
		{
			mouse = position;
			SetKey(KeyCode.Mouse0, button0Down);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetButton(string name, bool down)
		{
			if (down) buttons.Add(name);
			else buttons.Remove(name);
		}

		internal static void EndFrame()
		{
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			buttonsBefore.Clear();
			buttonsBefore.UnionWith(buttons);
		}

		internal static void Clear()
		{
			keys.Clear();
			buttons.Clear();
			axes.Clear();
			currentTouches = new Touch[0];
			mouse = Vector3.zero;
			EndFrame();
		}

		//--- engine API

		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

		public static Touch GetTouch(int index) { return currentTouches[index]; }

		/// <summary>
		/// An axis that was never set reads 0 here, whereas Unity throws an ArgumentException for
		/// an axis name not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// A button name that was never set reads false here, whereas Unity throws an
		/// ArgumentException for a button not set up in its input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !buttonsBefore.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !buttons.Contains(buttonName) && buttonsBefore.Contains(buttonName); }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && keysBefore.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}
}
