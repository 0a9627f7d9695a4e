/// <summary>
/// Called with the action wheel button a touch was released on.
/// </summary>
public delegate void ActionWheelReleased(SimpleGUIElement elem);
