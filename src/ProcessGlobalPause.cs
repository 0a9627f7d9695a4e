/// <summary>
/// Called by InputHandler when the global pause input is pressed.
/// </summary>
public delegate void ProcessGlobalPause();
