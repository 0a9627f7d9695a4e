/*
 * Opens or closes a gate to match the wanted state and completes at once.
 */
using UnityEngine;

public class EvtToggleGate : CutSceneEvent
{
	protected Gate	gate;
	protected bool	shouldBeOpen;

	public static EvtToggleGate create(Gate gate, bool shouldBeOpen)
	{
		EvtToggleGate evt = (EvtToggleGate)ScriptableObject.CreateInstance(typeof(EvtToggleGate));

		evt.gate = gate;
		evt.shouldBeOpen = shouldBeOpen;
		return evt;
    }

	public override void onActivate(CutScene cs)
	{
		// The gate is called only when its isOpen state differs from the wanted one, so a gate
		// that is already open is not opened again.
		if(shouldBeOpen)
		{
			if(!gate.isOpen)
			{
				gate.open(true);
			}
		}
		else
		{
			if(gate.isOpen)
			{
				gate.close(true);
			}
		}

		setComplete();
    }
}
