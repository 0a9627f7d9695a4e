/*
 * A horizontal variant of the action wheel with the same touch, editor-key and slot-storage
 * handling. show and hide also slide each button between an offset near basePos and its spread-out
 * place, while fading the alpha over 0.3 seconds. basePos comes from setPositionDefault, which
 * uses the screen position captured in init, or from setPositionToShow, and should be set before
 * show. WheelInfo holds each button's start and end offsets. Awake creates one per button, named
 * for a Vectrosity line. There is no controller input or auto-hide timer.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

/// <summary>
/// Holds one button's slide offsets relative to basePos; doShow and doHide fill them in.
/// </summary>
public class WheelInfo
{
    public Vector2 offsetPosStart;
	public Vector2 offsetPosEnd;
	public VectorLine arrowLine;

	public WheelInfo(string lineName, Material lineMaterial)
	{
	}

	public void drawLine(Vector2 p1, Vector2 p2)
	{
	}

	public void clearLine()
	{
	}
}

public class ActionWheelAnimated : SimpleGUIElement
{
	public SimpleGUIElement elemInfo;
	public ActionWheelReleased releaseHandler;

	public Material lineMaterial;

    public Vector2 offsetDistRel = new Vector2(0.1f, 0.1f);
	public SimpleGUIElement[] actionButtons;

	static public string _Arc = "_Arc";

    protected bool isGrabbed = false;
	protected int fingerId;

    /// <summary>
    /// Built in Awake to the length of actionButtons and indexed in step with it, so the buttons
    /// must already be assigned then.
    /// </summary>
    protected WheelInfo[] wheelInfo;

	protected Vector2 basePos;
	/// <summary>
	/// Screen position of the element itself, taken in init; setPositionDefault copies it into
	/// basePos.
	/// </summary>
	protected Vector3 defaultPos;
	Vector2 bottomLeft, upperRight;
	protected float timeActivated = 0;

    void Awake()
	{
		wheelInfo = new WheelInfo[actionButtons.Length];
		for (int n = 0; n < wheelInfo.Length; n++)
		{
			wheelInfo[n] = new WheelInfo("ActionWheelLine" + n, lineMaterial);
		}
	}

	void Update()
	{
		// action mapping
		if (Application.isEditor == true)
		{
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
		bottomLeft = actionButtons[0].r.getLowerLeft();
		upperRight = actionButtons[(actionButtons.Length - 1)].r.getUpperRight();
		r.Set(bottomLeft.x, bottomLeft.y, (upperRight.x - bottomLeft.x), (upperRight.y - bottomLeft.y));
	}

	public override void init()
	{
		if (initialized == true)
			return;
		base.init();

		fingerId = -1;
		calcScreenRect();
		reset();

		// base.init runs before this, so relPos has been set up when it is converted.
		defaultPos = guiToScreen(relPos);

		// add the element group to be simulated
		SimpleGUI.instance.addElement(this, true);
	
	}

	public void clear()
	{
		for (int n = 0; n < actionButtons.Length; n++)
		{
			configureElement(actionButtons[n], PlayerInterface.PlayerCommand.None, string.Empty);
		}
	}

    /// <summary>
    /// Unlike the non-animated wheel, activation leaves the alpha alone.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId)
	{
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
	/// The immediate flag is ignored; a disabled wheel always fades in through doShow.
	/// </summary>
	public override void show(bool immediate)
	{
		if (isEnabled == true)
			return;

		isEnabled = true;
		StartCoroutine(doShow());
	}

	public void setPositionDefault()
	{
		basePos = defaultPos;
	}

	public void setPositionToShow(Vector2 screenPos)
	{
		basePos = screenPos;
	}

	IEnumerator doShow()
	{
		calcScreenRect();
		float timeToShow = 0.3f;
		bool done = false;
		float timeElapsed = 0;
		float t = 0;

		// Offsets use the first button's width for all of them. With four buttons 60 wide, half is
		// 2 and the ends are -90, -30, 30 and 90. The left pair starts at -30 and the right pair
		// at +30. With three buttons the ends are -30, 30 and 90.
		int halfElementSize = wheelInfo.Length / 2;
		float offsetDistance = 0;
		float screenSizeX;

		for (int n = 0; n < wheelInfo.Length; n++)
		{
			actionButtons[n].show(true);
			// Starting at alpha 0 keeps buttons from flashing before the first frame of the fade.
			Color c = actionButtons[n].GetComponent<Renderer>().material.color;
			c.a = 0;
			actionButtons[n].GetComponent<Renderer>().material.color = c;

			screenSizeX = actionButtons[0].r.getSize().x;
			if (n < halfElementSize)
            {
				wheelInfo[n].offsetPosStart = new Vector2(-screenSizeX * 0.5f, 0);
				// position from center of UI
				offsetDistance = (0.5f * screenSizeX) + ((halfElementSize - n) * -screenSizeX);
			}
			else
            {
                wheelInfo[n].offsetPosStart = new Vector2(screenSizeX * 0.5f, 0);
                // position from center of UI
                offsetDistance = screenSizeX * 0.5f + ((n - halfElementSize) * screenSizeX);
			}

			wheelInfo[n].offsetPosEnd = new Vector2(offsetDistance, 0);
		}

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
				// Each button gets button 0's full color with alpha t, so they all share its RGB
				// during the fade.
				Color c = actionButtons[0].GetComponent<Renderer>().material.color;
				c.a = t;

				for (int n = 0; n < actionButtons.Length; n++)
				{
					// Moves from start to end offset. At t=0.5 the first of four 60-wide buttons
					// is at basePos + (-60, 0).
					Vector2 currentPos = Vector2.Lerp(basePos + wheelInfo[n].offsetPosStart, basePos + wheelInfo[n].offsetPosEnd, t);
					actionButtons[n].setPositionScreenAbsolute(currentPos);

					actionButtons[n].GetComponent<Renderer>().material.color = c;
				}
			}

			yield return 0;
		}

		calcScreenRect();
	}

	/// <summary>
	/// An immediate hide takes the buttons down at once. A gradual hide starts only from the
	/// enabled state.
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
        Debug.Log("HIDE action wheel");
		for (int n = 0; n < actionButtons.Length; n++)
		{
			actionButtons[n].hide(true);
            wheelInfo[n].clearLine();
		}
	}

	/// <summary>
	/// Recomputes the same offsets as doShow and slides in reverse from end to start. Its first
	/// frame sets alpha to 1 - 0 = 1, right after the reset to 0 below.
	/// </summary>
	IEnumerator doHide()
	{
		calcScreenRect();
		float timeToHide = 0.3f;
		bool done = false;
		float timeElapsed = 0;
		float t = 0;

        int halfElementSize = wheelInfo.Length / 2;
        float offsetDistance = 0;
        float screenSizeX;

        for (int n = 0; n < wheelInfo.Length; n++)
        {
			actionButtons[n].show(true);
			Color c = actionButtons[n].GetComponent<Renderer>().material.color;
			c.a = 0;
			actionButtons[n].GetComponent<Renderer>().material.color = c;

            screenSizeX = actionButtons[0].r.getSize().x;
            if (n < halfElementSize)
            {
                wheelInfo[n].offsetPosStart = new Vector2(-screenSizeX * 0.5f, 0);
                // position from center of UI
                offsetDistance = (0.5f * screenSizeX) + ((halfElementSize - n) * -screenSizeX);
            }
            else
            {
                wheelInfo[n].offsetPosStart = new Vector2(screenSizeX * 0.5f, 0);
                // position from center of UI
                offsetDistance = screenSizeX * 0.5f + ((n - halfElementSize) * screenSizeX);
            }

            wheelInfo[n].offsetPosEnd = new Vector2(offsetDistance, 0);
        }

		// This loop stops when a show is started during the fade-out, leaving the buttons to the
		// show.
		while (done == false)
		{
			if (isEnabled == true)
				yield break;

			t = timeElapsed / timeToHide;
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			if (t >= 1)
			{
				done = true;
				t = 1;
			}

			Color c = actionButtons[0].GetComponent<Renderer>().material.color;
			c.a = 1 - t;

			for (int n = 0; n < actionButtons.Length; n++)
			{
				// At t=1 each button is back at its start offset next to basePos.
				Vector2 currentPos = Vector2.Lerp(basePos + wheelInfo[n].offsetPosEnd, basePos + wheelInfo[n].offsetPosStart, t);
				actionButtons[n].setPositionScreenAbsolute(currentPos);

                actionButtons[n].GetComponent<Renderer>().material.color = c;
			}

			yield return 0;
		}

		// Runs only after a full fade; the yield break above skips it when a show takes over.
		for (int n = 0; n < wheelInfo.Length; n++)
		{
			actionButtons[n].hide(true);
        }

		calcScreenRect();
	}

	/// <summary>
	/// elemData1 holds the raw id that saveData stores, and elemData2 the name for the info label.
	/// Unknown commands leave the texture and name unchanged.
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
	/// Builds the same keys as ActionWheel, for example "ActionWheel.0.data", so both wheels read
	/// and write the same DataTable entries.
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
	/// Missing keys fall back to None and empty data, which clears that slot.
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
