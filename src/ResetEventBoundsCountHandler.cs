/// <summary>
/// Called by InputHandler to reset the count of event bounds.
/// </summary>
public delegate void ResetEventBoundsCountHandler();
