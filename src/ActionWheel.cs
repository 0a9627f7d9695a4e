/*
 * A row of action buttons the player can trigger by touch, by number keys in the editor, or by
 * d-pad and triggers. Each trigger goes to releaseHandler when it is set, and otherwise to the
 * button's BtnActorAction. show and hide fade the buttons' material alpha over 0.3 seconds in
 * coroutines. Update fades the wheel out once timeHideActionWheel passes while the game is
 * unpaused, and hides it at once if the current actor is dead. A touch grabs the wheel for its
 * finger, shows an info label over the hovered button and fires the button under the release
 * point. Slot contents go to and from a DataTable under keys built by getDataId.
 */
using UnityEngine;
using System.Collections;

public class ActionWheel : SimpleGUIElement
{
	/// <summary>
	/// Info label that processActiveContinued moves above the hovered button and fills with that
	/// button's elemData2; it is cast to SimpleQuad there, so it must be one.
	/// </summary>
	public SimpleGUIElement elemInfo;
	public ActionWheelReleased releaseHandler;
	/// <summary>
	/// Marker placed on the center of the controller-selected button, shown only while a controller
	/// is present and the wheel is enabled.
	/// </summary>
	public SimpleGUIElement elemHilight;

	/// <summary>
	/// calcScreenRect takes the lower-left corner from the first element and the upper-right from
	/// the last, so the order matters and at least one element is required.
	/// </summary>
	public SimpleGUIElement[] actionButtons;

	static public string _Arc = "_Arc";

	/// <summary>
	/// Slot picked with the d-pad; it wraps at both ends of actionButtons.
	/// </summary>
	protected int controllerIndex = 0;
	
	/// <summary>
	/// Finger that grabbed the wheel in processActivated, or -1 when nothing holds it.
	/// </summary>
	int fingerId = -1;
	bool isGrabbed = false;

	Vector2 bottomLeft, upperRight;

	protected float timeActivated = 0;

	Color tempColor;

	/// <summary>
	/// Time.time after which Update starts a fade-out; every show sets it ten seconds ahead.
	/// </summary>
	public float timeHideActionWheel;

	void Awake()
	{
	}

	void Update()
	{
		if (GameMgr.instance == null)
			return;

		// action mapping
		if (Application.isEditor == true)
		{
			// Keys 1 to 8 map to slots 0 to 7, so each key only works when actionButtons has that
			// many entries.
			if (Input.GetKeyDown(KeyCode.Alpha1))
				simulatePressAndRelease(0);
			else if (Input.GetKeyDown(KeyCode.Alpha2))
				simulatePressAndRelease(1);
			else if (Input.GetKeyDown(KeyCode.Alpha3))
				simulatePressAndRelease(2);
			else if (Input.GetKeyDown(KeyCode.Alpha4))
				simulatePressAndRelease(3);
			else if (Input.GetKeyDown(KeyCode.Alpha5))
				simulatePressAndRelease(4);
			else if (Input.GetKeyDown(KeyCode.Alpha6))
				simulatePressAndRelease(5);
			else if (Input.GetKeyDown(KeyCode.Alpha7))
				simulatePressAndRelease(6);
			else if (Input.GetKeyDown(KeyCode.Alpha8))
				simulatePressAndRelease(7);
		}

		if (isEnabled == true)
		{
			// if player is dead, force hide the wheel immediately
			if (PlayerInterface.instance.currentActor.isDead == true)
			{
				hide(true);
			}
			// hide(false) clears isEnabled, so the check above stops this from running again on
			// later frames.
			if ((Time.time > timeHideActionWheel) && (MyGameMgr.getInstance().isGamePaused() == false))
			{
				hide(false);
			}
		}

		if ((InputHandler.hasController == true) && (isEnabled == true))
		{
			// move the hilight between them
			int axisLTRT = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.DpadX].getAxisDiscreteWithInterval();
			// The discrete axis reads -1, 0 or 1. Stepping left from slot 0 with six buttons gives
			// -1, which wraps to 5.
			if (axisLTRT == -1)
			{
				PlayerInterface.instance.readyActionWheel();
				controllerIndex--;
				if (controllerIndex < 0)
					controllerIndex = actionButtons.Length - 1;
			}
			else if (axisLTRT == 1)
			{
				PlayerInterface.instance.readyActionWheel();
				controllerIndex++;
				if (controllerIndex >= actionButtons.Length)
					controllerIndex = 0;
			}

			// select the item, simulate existing behavior
			int axisTrigger = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LTrigger].getAxisDiscreteWithInterval();
			// Either trigger selects the slot. The right trigger is only read when the left reads
			// 0, so holding both fires once per frame.
			if (axisTrigger != 0)
			{
				simulatePressAndRelease(controllerIndex);
			}
			else
			{
				axisTrigger = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.RTrigger].getAxisDiscreteWithInterval();
				if (axisTrigger != 0)
				{
					simulatePressAndRelease(controllerIndex);
				}
			}
			


			// update the UI highlight
			showHilight(controllerIndex);
		}
		else
		{
			// With no controller, or with the wheel disabled, the marker is taken down.
			if (elemHilight.isEnabled == true)
				elemHilight.hide(true);
		}
	}

	protected void showHilight(int index)
	{
		if (elemHilight.isEnabled == false)
			elemHilight.show(true);

		elemHilight.setPositionScreenAbsolute(actionButtons[index].r.getCenter());
	}

	protected void simulatePressAndRelease(int index)
	{
		if (releaseHandler != null)
			releaseHandler(actionButtons[index]);
		else
		{
			BtnActorAction btn = actionButtons[index].GetComponent<BtnActorAction>();
			btn.onEvent(actionButtons[index]);
		}
	}

	public override void calcScreenRect()
	{
		// Bounds run from the first button's lower-left to the last button's upper-right. For
		// example, (100,50) and (400,110) give x=100, y=50, width 300 and height 60.
		bottomLeft = actionButtons[0].r.getLowerLeft();
		upperRight = actionButtons[(actionButtons.Length - 1)].r.getUpperRight();
		r.Set(bottomLeft.x, bottomLeft.y, (upperRight.x - bottomLeft.x), (upperRight.y - bottomLeft.y));
	}

	public override void init()
	{
		// Repeated calls return early, so the wheel registers with SimpleGUI only once.
		if (initialized == true)
			return;
		base.init();

		fingerId = -1;
		calcScreenRect();
		reset();

		// add the element group to be simulated
		SimpleGUI.instance.addElement(this, true);

	}

	public void clear()
	{
		for (int n = 0; n < actionButtons.Length; n++)
		{
			// Each slot gets command None and empty data, which shows the empty icon and
			// "(Empty)".
			configureElement(actionButtons[n], PlayerInterface.PlayerCommand.None, string.Empty);
		}
	}

	/// <summary>
	/// Recording the finger lets isInBounds keep accepting it after it leaves the wheel's rect.
	/// </summary>
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		setAlpha(1);
		isGrabbed = true;
		this.fingerId = fingerId;
		timeActivated = Time.realtimeSinceStartup;
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		base.processActiveContinued(pos, posDelta, fingerId);

		bool showInfo = false;

		// see if cursor rests on any of the elements, and calculate the proper position of the "info"
		for (int n = 0; n < actionButtons.Length; n++)
		{
			// The label sits 10% of screen height above the pointer and is sized to its text plus
			// a margin of (1, 0.5). When the pointer is over more than one button, the last one
			// wins.
			if (actionButtons[n].r.Contains(pos) == true)
			{
				elemInfo.setPositionScreenAbsolute(pos + new Vector2(0, Screen.height * 0.1f));
				elemInfo.setLabelText(actionButtons[n].elemData2);
				SimpleQuad infoQuad = (SimpleQuad)elemInfo;
				infoQuad.setSize(infoQuad.screenSizeToWorldSize(elemInfo.getTextElement().r.getSize()) + new Vector2(1, 0.5f));
				showInfo = true;
			}
		}

		// if cursor is over one of the elements, show the info, else hide it
		if (showInfo == true)
		{
			elemInfo.show(true);
		}
		else
		{
			elemInfo.hide(true);
		}

		return true;
	}

	/// <summary>
	/// Ends the grab without firing any button.
	/// </summary>
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		reset();
		elemInfo.hide(true);
		return true;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		Debug.Log("Action Wheel processReleased");
		for (int n = 0; n < actionButtons.Length; n++)
		{
			// Every button containing the release point fires, then gets a 1.1x ping-pong scale
			// over 0.3 seconds and its effectReleased, if any.
			if (actionButtons[n].r.Contains(pos) == true)
			{
				if (releaseHandler != null)
					releaseHandler(actionButtons[n]);
				else
					actionButtons[n].processReleased(pos, fingerId);

				actionButtons[n].animateScale(TransformAnimator.TransformOp.PingPong, Vector3.one * 1.1f, Vector3.one, 0, 0.3f);
				if (actionButtons[n].effectReleased != null)
				{
					actionButtons[n].effectReleased.execute(actionButtons[n]);
				}
			}
		}
		reset();
		elemInfo.hide(true);
		return true;
	}

	protected void reset()
	{
		isGrabbed = false;
		fingerId = -1;
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// if 'active' and fingerId is the grabbing fingerId, count that as inbounds regardless of actual position
		if ((isGrabbed == true) && (fingerId == this.fingerId))
			return true;

		if (r.Contains(pos) == true)
			return true;
		
		return false;
	}


	
	public void forceReset()
	{
		reset();
	}

	/// <summary>
	/// Each button keeps its own RGB; only the alpha of its material color is replaced.
	/// </summary>
	public void setAlpha(float f)
	{
		for (int n = 0; n < actionButtons.Length; n++)
		{
			tempColor = actionButtons[n].GetComponent<Renderer>().material.color;
			tempColor.a = f;
			actionButtons[n].GetComponent<Renderer>().material.color = tempColor;
		}
	}

	public override void show(bool immediate)
	{
		// Buttons are shown at alpha 0 first. An already enabled wheel is set straight back to
		// alpha 1, immediate enables at full alpha, and otherwise doShow fades in.
		timeHideActionWheel = Time.time + 10;

		setAlpha(0);
		for (int n = 0; n < actionButtons.Length; n++)
		{
			actionButtons[n].show(true);
		}

		if (isEnabled == true)
		{
			setAlpha(1);
			return;
		}
		else if (immediate == true)
		{
			isEnabled = true;
			setAlpha(1);
			return;
		}
		else
		{
			isEnabled = true;
			StartCoroutine(doShow());
		}
	}

	/// <summary>
	/// t is taken before the delta is added, so the first frame draws alpha 0. With 0.1 s deltas,
	/// alpha runs 0, 0.33, 0.67, 1. A hide that clears isEnabled ends the loop early.
	/// </summary>
	IEnumerator doShow()
	{
		calcScreenRect();
		float timeToShow = 0.3f;
		bool done = false;
		float timeElapsed = 0;
		float t = 0;

		while (done == false)
		{
			t = timeElapsed / timeToShow;
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			if (t >= 1)
			{
				done = true;
				t = 1;
			}

			if (isEnabled == false)
			{
				done = true;
			}
			else
			{
				setAlpha(t);
			}

			yield return 0;
		}

		calcScreenRect();
	}

	/// <summary>
	/// An immediate hide always takes the buttons down, even when already disabled. A gradual hide
	/// only starts from the enabled state.
	/// </summary>
	public override void hide(bool immediate)
	{
		if (immediate == true)
		{
			isEnabled = false;
			hideActionButtons();
			return;
		}
		else if (isEnabled == true)
		{
			isEnabled = false;
			StartCoroutine(doHide());
		}
	}

	public void hideActionButtons()
	{
		for (int n = 0; n < actionButtons.Length; n++)
		{
			actionButtons[n].hide(true);
		}

		setAlpha(0);
	}

	/// <summary>
	/// Mirrors doShow with alpha 1 - t. The buttons are only taken down if no show re-enabled the
	/// wheel during the fade.
	/// </summary>
	IEnumerator doHide()
	{
		calcScreenRect();
		float timeToHide = 0.3f;
		bool done = false;
		float timeElapsed = 0;
		float t = 0;

		while (done == false)
		{
			t = timeElapsed / timeToHide;
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			if (t >= 1)
			{
				done = true;
				t = 1;
			}

			// A show during the fade-out ends this loop and leaves the buttons shown.
			if (isEnabled == true)
			{
				done = true;
			}
			else
			{
				setAlpha(1 - t);
			}

			yield return 0;
		}

		if (isEnabled == false)
			hideActionButtons();

		calcScreenRect();
	}

	/// <summary>
	/// elemData1 keeps the raw id that saveData stores, and elemData2 the name the info label
	/// shows. Commands other than None, Item and Ability leave the texture and name untouched.
	/// </summary>
	public void configureElement(SimpleGUIElement elem, PlayerInterface.PlayerCommand cmd, string sData)
	{
		BtnActorAction btn = elem.GetComponent<BtnActorAction>();
		btn.command = cmd;
		elem.elemData1 = sData;

		if (cmd == PlayerInterface.PlayerCommand.None)
		{
			elem.GetComponent<Renderer>().material.mainTexture = MyGameMgr.getInstance().iconTexEmpty;
			elem.elemData2 = "(Empty)";
		}
		else if (cmd == PlayerInterface.PlayerCommand.Item)
		{
			ItemDef def = ItemDefMgr.getItemDef(sData);

			elem.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
			elem.elemData2 = def.name;
		}
		else if (cmd == PlayerInterface.PlayerCommand.Ability)
		{
			TalentDef def = TalentDefMgr.getTalentDef(sData);

			elem.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
			elem.elemData2 = def.name;
		}
	}

	/// <summary>
	/// For example, (2, "cmd") yields "ActionWheel.2.cmd".
	/// </summary>
	protected string getDataId(int index, string suffix)
	{
		return "ActionWheel." + index + "." + suffix;
	}

	public void saveData(DataTable dt)
	{
		for (int n = 0; n < actionButtons.Length; n++)
		{
			BtnActorAction btn = actionButtons[n].GetComponent<BtnActorAction>();
			dt.setInt(getDataId(n, "cmd"), (int)btn.command);
			dt.setString(getDataId(n, "data"), actionButtons[n].elemData1);
		}
	}

	/// <summary>
	/// Missing keys fall back to None and empty data, which leaves that slot empty.
	/// </summary>
	public void loadData(DataTable dt)
	{
		for (int n = 0; n < actionButtons.Length; n++)
		{
			BtnActorAction btn = actionButtons[n].GetComponent<BtnActorAction>();
			int nCmd = dt.getInt(getDataId(n, "cmd"), (int)PlayerInterface.PlayerCommand.None);
			string sData = dt.getString(getDataId(n, "data"), string.Empty);
			configureElement(actionButtons[n], (PlayerInterface.PlayerCommand)nCmd, sData);
		}
	}
}
