/// <summary>
/// Called by InputHandler each frame in controller mode.
/// </summary>
public delegate void ProcessControllerHandler();
