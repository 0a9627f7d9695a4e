/// <summary>
/// Called by InputHandler when the connected controller level changes.
/// </summary>
public delegate void OnControllerChange(InputHandler.InputControllerLevel currentControllerLevel);
