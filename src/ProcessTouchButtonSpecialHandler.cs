/// <summary>
/// Called by InputHandler for the special touch buttons.
/// </summary>
public delegate void ProcessTouchButtonSpecialHandler();
