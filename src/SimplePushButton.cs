using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button with a pressed state and effects for press, slide-off and release. Its handlers are
/// the SimpleEventHandlers on objHandler and on its own object (or the nearest above).
/// </summary>
[AddComponentMenu("SimpleGUI/SimplePushButton")]
public class SimplePushButton : SimpleButton
{
	public GameObject objHandler;
	public List<SimpleEventHandler> btnHandlers;
	public ButtonState btnState = ButtonState.BTN_RELEASED;

	public GUIEffect effectActivated;
	public GUIEffect effectDeactivated;

	public override void init()
	{
		if (initialized) return;

		base.init();

		btnHandlers = findEventHandlers(objHandler);
	}

	public void setObjectHandler(GameObject obj)
	{
		objHandler = obj;
		btnHandlers = findEventHandlers(objHandler);
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_ACTIVATED;
		if (effectActivated != null) effectActivated.execute(this);
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return true;
	}

	/// <summary>
	/// The touch slid off the button: no event is sent.
	/// </summary>
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;
		if (effectDeactivated != null) effectDeactivated.execute(this);
		return true;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;
		if (effectReleased != null) effectReleased.execute(this);

		// Handlers are looked up again when none were found at init, e.g. for a pooled button
		// placed under its panel afterwards.
		if (btnHandlers == null || btnHandlers.Count == 0)
			btnHandlers = findEventHandlers(objHandler);

		sendEvent(btnHandlers);
		return true;
	}
}
