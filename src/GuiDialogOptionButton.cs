using UnityEngine;

/// <summary>
/// GUI Dialog Option button.
/// Used to communicate back to the singleton DialogOptionPanel.
/// </summary>

public class GuiDialogOptionButton : SimpleEventHandler
{	
    /// <summary>
    /// The option is read from the button's data object and passed on to the panel singleton.
    /// </summary>
    public override void onEvent(SimpleGUIElement elem)
    {
		DialogOption dialogOption = (DialogOption)elem.getDataObject();
		GuiDialogOptionPanel.instance.onSelectDialogOption(dialogOption);
    }
}
