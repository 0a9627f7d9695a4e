using UnityEngine;

/// <summary>
/// On a button: a press opens the on-screen keyboard with textInput; the typed text goes to
/// handler once the keyboard is done.
/// </summary>
public class BtnKeyboardInput : SimpleEventHandler
{
	public KeyboardInputHandler handler;
	public string textInput;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (handler == null) return;

		InputHandler.instance.showTouchKeyboard(handler, textInput);
	}
}
