/*
 * An event handler whose click does nothing.
 */
using UnityEngine;

public class BtnCM : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
	}
}
