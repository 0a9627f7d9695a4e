using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A horizontal slider whose value 0..1 is elemFloat. Touching or dragging along the track sets
/// it in steps of controlStep and sends onEvent to the slider's SimpleEventHandlers.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleSlider")]
public class SimpleSlider : SimpleGUIElement
{
	/// <summary>
	/// World size of the track.
	/// </summary>
	public Vector2 size = new Vector2(4f, 0.5f);
	public SimpleGUIElement elemKnob;
	public GameObject objHandler;
	public float controlStep = 0.1f;
	public InputHandler.ControllerInput controlAxis;

	protected List<SimpleEventHandler> btnHandlers;

	public override void init()
	{
		if (initialized) return;

		base.init();

		btnHandlers = findEventHandlers(objHandler);
		SimpleGUI.instance.addElement(this, true);
		updatePosition();
	}

	public override Vector2 getWorldSize()
	{
		return size;
	}

	public override void onShow()
	{
		if (elemKnob != null) elemKnob.show(true);
		positionKnob();
	}

	public override void onHide()
	{
		if (elemKnob != null) elemKnob.hide(true);
	}

	/// <summary>
	/// Sets the value without sending an event.
	/// </summary>
	public void updateSlider(float f)
	{
		elemFloat = Mathf.Clamp01(f);
		positionKnob();
	}

	protected void positionKnob()
	{
		if (elemKnob == null) return;
		calcScreenRect();
		elemKnob.setPositionScreenAbsolute(new Vector2(r.left + r.getWidth() * elemFloat, r.getCenter().y));
	}

	/// <summary>
	/// Snaps to controlStep; handlers hear only real changes.
	/// </summary>
	protected void setValue(float f)
	{
		if (controlStep > 0) f = Mathf.Round(f / controlStep) * controlStep;
		f = Mathf.Clamp01(f);
		if (f == elemFloat) return;

		updateSlider(f);
		foreach (SimpleEventHandler h in btnHandlers)
		{
			h.onEvent(this);
		}
	}

	protected void setValueFromPos(Vector2 pos)
	{
		calcScreenRect();
		if (r.getWidth() <= 0) return;
		setValue((pos.x - r.left) / r.getWidth());
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		setValueFromPos(pos);
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		setValueFromPos(pos);
		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		return true;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		setValueFromPos(pos);
		return true;
	}

	public override void processController()
	{
		if (controlAxis == InputHandler.ControllerInput.None) return;

		int val = InputHandler.instance.mapControllerInput[controlAxis].getAxisDiscreteWithInterval();
		if (val != 0)
		{
			setValue(elemFloat + val * controlStep);
		}
	}
}
