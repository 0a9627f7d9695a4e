/*
 * A single confirm dialog, reached through the static instance set in Awake. A caller passes
 * itself as handler along with the data for the buttons. OK and Cancel become the modal elements,
 * and whichever is pressed is forwarded to that handler. The dialog then hides itself and clears
 * the modal state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiConfirmDialog : SimpleEventHandler {

	public static GuiConfirmDialog	instance;

	public static string TAG_GUI_CONFIRM = "GuiConfirm";

	public SimpleText		txtConfirmMsg;
	public SimplePushButton		btnOK;
	public SimplePushButton		btnCancel;
	public SimpleGUIElement elemBackground;

	protected SimpleEventHandler evtHandler;
	/// <summary>
	/// Built once in Awake from the two buttons and handed to SimpleGUI on every show, so only
	/// these two stay interactive while the dialog is open.
	/// </summary>
	protected List<SimpleGUIElement> modalElements = new List<SimpleGUIElement>();

	void Awake() {
		instance = this;

		// cache modal elements for fast processing
		modalElements.Add(btnOK);
		modalElements.Add(btnCancel);
	}

	// send event typically to the object that originally invoked this dialog
	public override void onEvent(SimpleGUIElement elem) {
		// The handler runs before the dialog hides, so it still sees the button's elemData values
		// and data object set by showConfirmDialog.
		evtHandler.onEvent(elem);
		SimpleGUI.instance.hideElementsWithTag(TAG_GUI_CONFIRM);
		SimpleGUI.instance.clearModal();
	}

	public void showConfirmDialog(SimpleEventHandler evtHandler, bool hideOthers, string msg, string OK_elemData1, string OK_elemData2, string Cancel_elemData1, string Cancel_elemData2, float backgroundAlpha) {
        SimpleGUI.instance.setModalElements(modalElements);
        this.evtHandler = evtHandler;
        txtConfirmMsg.setText(msg);
        btnOK.elemData1 = OK_elemData1;
        btnOK.elemData2 = OK_elemData2;
        btnCancel.elemData1 = Cancel_elemData1;
        btnCancel.elemData2 = Cancel_elemData2;
        // hideOthers true shows the dialog alone; false overlays it on whatever is already
        // visible.
        if (hideOthers) {
            SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_CONFIRM);
        } 
        else {
            SimpleGUI.instance.showElementsWithTag(TAG_GUI_CONFIRM);
        }
    }

    /// <summary>
    /// This overload attaches the same data object to both buttons and empties elemData2, so the
    /// handler tells OK from Cancel by elemData1 alone.
    /// </summary>
    public void showConfirmDialog(SimpleEventHandler evtHandler, bool hideOthers, string msg, object dataObject, string OK_elemData1, string Cancel_elemData1, float backgroundAlpha) {
        SimpleGUI.instance.setModalElements(modalElements);
        this.evtHandler = evtHandler;
        txtConfirmMsg.setText(msg);
        btnOK.elemData1 = OK_elemData1;
        btnOK.elemData2 = string.Empty;
        btnOK.setDataObject(dataObject);
        btnCancel.elemData1 = Cancel_elemData1;
        btnCancel.elemData2 = string.Empty;
        btnCancel.setDataObject(dataObject);
        if (hideOthers) {
            SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_CONFIRM);
        }
        else {
            SimpleGUI.instance.showElementsWithTag(TAG_GUI_CONFIRM);
        }
    }

	public void hide() {
        SimpleGUI.instance.hideElementsWithTag(TAG_GUI_CONFIRM);
        SimpleGUI.instance.clearModal();
	}

    /// <summary>
    /// The message text's enabled state stands in for the whole dialog being shown.
    /// </summary>
    public bool isDialogEnabled() {
        return txtConfirmMsg.isEnabled;
    }
}
