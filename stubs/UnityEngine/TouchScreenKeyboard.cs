// Stand-in for the Unity engine's on-screen keyboard: the host types into the last opened one (text, done).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0
	}

	public class TouchScreenKeyboard
	{
		// The keyboard Open returned last (null when none); the host sets its text and done.
		public static TouchScreenKeyboard Last;

		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
		{
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
			keyboard.text = text;
			Last = keyboard;
			return keyboard;
		}
	}
}
