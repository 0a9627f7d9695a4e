using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A quad that takes touches; a release on it sends onEvent to its SimpleEventHandlers.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleButton")]
public class SimpleButton : SimpleQuad
{
	public enum ButtonState { BTN_RELEASED, BTN_ACTIVATED }

	public override void init()
	{
		if (initialized) return;

		base.init();

		SimpleGUI.instance.addElement(this, true);
	}

	/// <summary>
	/// A press and release at the centre, as a tap would give.
	/// </summary>
	public void simulatePress()
	{
		calcScreenRect();
		Vector2 pos = r.getCenter();
		processActivated(pos, SimpleGUI.FINGER_SIMULATED);
		processReleased(pos, SimpleGUI.FINGER_SIMULATED);
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		return true;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		if (effectReleased != null) effectReleased.execute(this);
		sendEvent(findEventHandlers(null));
		return true;
	}

	protected void sendEvent(List<SimpleEventHandler> handlers)
	{
		foreach (SimpleEventHandler h in handlers)
		{
			h.onEvent(this);
		}
	}
}
