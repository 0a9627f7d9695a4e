/// <summary>
/// Receives the dialog option the player picked, and GUI events from the dialog option panel.
/// </summary>
public interface DialogOptionListener
{
	void onSelectDialogOption(DialogOption option);

	bool onGUIEvent(SimpleGUIElement elem);
}
