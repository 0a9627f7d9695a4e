/// <summary>
/// Builds the text EvtShowTextGenerated shows when it runs.
/// </summary>
public delegate string GenerateText();
