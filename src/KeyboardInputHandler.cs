/// <summary>
/// Called with the text once the on-screen keyboard is done.
/// </summary>
public delegate void KeyboardInputHandler(string txt);
