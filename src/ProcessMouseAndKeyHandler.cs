/// <summary>
/// Called by InputHandler each frame in mouse-and-keyboard mode.
/// </summary>
public delegate void ProcessMouseAndKeyHandler();
