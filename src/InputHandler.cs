/*
 * Collects each frame's input from touch, mouse-simulated touch, mouse-and-keyboard or a game
 * controller, and passes it to handler delegates that other code assigns. init picks the mode from
 * the platform, and the constructor sets the shared instance and checks for a controller.
 * onUpdate, called once per frame, clears the finger consumption flags and then dispatches by
 * mode: touches go to every handler in listTouchHandlers, and controller polling goes through
 * processControllerHandler. Controller inputs are kept in mapControllerInput, which is rebuilt
 * with InControl-backed entries when a controller appears and cleared when it disappears. The
 * touch keyboard works through showTouchKeyboard followed by polling in onGuiUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHandler
{
	/// <summary>
	/// Stays TOUCH until init runs, and keeps its current value on platforms init does not list.
	/// </summary>
	public static InputMode inputMode = InputMode.TOUCH;
	/// <summary>
	/// evtConsumed is sized from this value when an instance is built, so clearConsumedFlags relies
	/// on it not changing afterwards.
	/// </summary>
	public static int MAX_TOUCHES = 32;

	public static InputControllerType controllerType = InputControllerType.None;
	public static InputControllerLevel controllerLevel = InputControllerLevel.None;

	/// <summary>
	/// Set by the constructor, so the most recently built instance is the one held here.
	/// </summary>
	public static InputHandler instance;

	/// <summary>
	/// Each handler receives every touch in list order. A handler can call consume with a finger id
	/// so that later handlers can skip that finger via isEventConsumed.
	/// </summary>
	public List<ProcessTouchHandler> listTouchHandlers;
	public ResetEventBoundsCountHandler resetEventBoundsHandler;
	public ProcessControllerHandler processControllerHandler;
	public ProcessTouchButtonSpecialHandler processTouchSpecialHandler;
	public ProcessMouseAndKeyHandler processMouseAndKeyHandler;
	public OnControllerChange onControllerChangeHandler;
	public ProcessGlobalPause processGlobalPause;

	/// <summary>
	/// State for TOUCH_SIMULATE: which mouse buttons are held, the last position used for drag
	/// deltas, and where and when the left button went down, for tap detection.
	/// </summary>
	protected bool mouseLeftDown = false;
	protected bool mouseRightDown = false;
	protected Vector2 lastPosMouse;
	protected Vector2 mouseLeftDownPos;
	protected float timeMouseDown;

	// for keyboard input detection
	protected string keyInput = "";
	/// <summary>
	/// needShow asks onGuiUpdate to open the keyboard on its next call, with keyTextShow as the
	/// starting text.
	/// </summary>
	protected bool needShow = false;
	protected string keyTextShow;
	protected TouchScreenKeyboard keyboard;
	protected KeyboardInputHandler keyboardHandler;

	protected int touchCount;
	protected Touch touch;

	/// <summary>
	/// One flag per finger id, cleared at the start of every onUpdate.
	/// </summary>
	protected bool[] evtConsumed = new bool[MAX_TOUCHES];

	public static void init()
	{
		// The editor check comes first, so play mode in the editor simulates touch with the mouse
		// whatever the target platform.
		if (Application.isEditor)
		{
			Debug.Log("App platform: " + Application.platform);
			inputMode = InputMode.TOUCH_SIMULATE;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			inputMode = InputMode.TOUCH;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			inputMode = InputMode.TOUCH;
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}

		MonoBehaviour.print("Input mode: " + inputMode.ToString());
	}

	/// <summary>
	/// The delegates are set to no-op methods before checkForController runs, so invoking any of
	/// them never meets null. A controller already connected at this point reports to the logging
	/// default handler.
	/// </summary>
	public InputHandler()
	{
		instance = this;

		listTouchHandlers = new List<ProcessTouchHandler>();

		processControllerHandler = doNothing;
		processMouseAndKeyHandler = doNothing;
		this.processTouchSpecialHandler = doNothing;
		resetEventBoundsHandler = doNothing;
		onControllerChangeHandler = doNothingControllerLevel;
		processGlobalPause = doNothing;

		// hasController is static, so a controller change is reported only on a real transition,
		// counted across all instances.
		checkForController();
	}

	protected void doNothing()
	{

	}
	
	protected void doNothingControllerLevel(InputControllerLevel currentControllerLevel)
	{
		Debug.Log("Controller change detected: " + currentControllerLevel);
	}

	/// <summary>
	/// Builds 27 entries, LStickX through Touchpanel, then flags the first eight, LStickX through
	/// RTrigger, as axes. Both loops depend on the enum order, so new members must be placed with
	/// that in mind.
	/// </summary>
	protected void initControllerInput()
	{
		controllerType = InputControllerType.InControl;
		controllerLevel = InputControllerLevel.Full;
		ControllerInputInControl.initializeInput();

		// A new dictionary replaces the old one on every connect, so other code must look up
		// entries again rather than keep the previous map.
		mapControllerInput = new Dictionary<InputHandler.ControllerInput, ControllerInputInfo>();
		for (ControllerInput i = ControllerInput.LStickX; i <= ControllerInput.Touchpanel; i++)
		{
			mapControllerInput[i] = new ControllerInputInControl();
			mapControllerInput[i].initialize(i);
		}

		for (ControllerInput i = ControllerInput.LStickX; i <= ControllerInput.RTrigger; i++)
		{
			mapControllerInput[i].isAxis = true;
		}
	}

	public void clearConsumedFlags()
	{
		for (int i = 0; i < MAX_TOUCHES; i++)
		{
			evtConsumed[i] = false;
		}
	}

	/// <summary>
	/// Ids of MAX_TOUCHES or more are ignored here; isEventConsumed expects ids below MAX_TOUCHES.
	/// </summary>
	public void consume(int fingerId)
	{
		if (fingerId < MAX_TOUCHES)
		{
			evtConsumed[fingerId] = true;
		}
	}

	public bool isEventConsumed(int fingerId)
	{
		return evtConsumed[fingerId];
	}

	/// <summary>
	/// Only records the request; nothing opens until onGuiUpdate runs. A later call before then
	/// replaces both the text and the handler.
	/// </summary>
	public void showTouchKeyboard(KeyboardInputHandler keyboardHandler, string s)
	{
		needShow = true;
		keyTextShow = s;
		this.keyboardHandler = keyboardHandler;
	}

	/// <summary>
	/// Must be called repeatedly, for example once per GUI pass. It opens a pending keyboard and
	/// copies its text into keyInput on each call. When the user finishes, it passes the final text
	/// to the handler once and drops the keyboard.
	/// </summary>
	public void onGuiUpdate()
	{
		if (needShow)
		{
			needShow = false;
			keyboard = TouchScreenKeyboard.Open(keyTextShow, TouchScreenKeyboardType.Default, false, false);
		}

		if (keyboard != null)
		{
			keyInput = keyboard.text;

			if (keyboard.done)
			{
				keyboardHandler(keyInput);

				keyboard = null;
			}
		}
	}

	/// <summary>
	/// Reports a controller whenever InControl has an active device other than its null device. In
	/// the editor, devices InControl does not recognise are ignored.
	/// </summary>
	protected bool detectController()
	{
		if (InControl.InputManager.ActiveDevice == InControl.InputDevice.Null)
		{
			return false;
		}

		if (!InControl.InputManager.ActiveDevice.IsKnown && Application.isEditor)
		{
			return false;
		}

		return true;
	}

	public static bool hasController = false;

	/// <summary>
	/// Called from the constructor and at the start of every onUpdate. It acts only when the
	/// detected state differs from hasController, so plugging in a pad fires onControllerChange
	/// once, not every frame.
	/// </summary>
	public void checkForController()
	{
		if (detectController())
		{
			if (!hasController)
			{
				hasController = true;
				onControllerChange();
			}
		}
		else
		{
			if (hasController)
			{
				hasController = false;
				controllerType = InputControllerType.None;
				onControllerChange();
			}
		}
	}

	/// <summary>
	/// On connect the map is rebuilt at level Full; on disconnect it is emptied and the level set
	/// to None. Either way the handler receives the new level after the map is ready.
	/// </summary>
	protected void onControllerChange()
	{
		if (hasController)
		{
			initControllerInput();
		}
		else
		{
			controllerLevel = InputControllerLevel.None;
			mapControllerInput.Clear();
		}
		onControllerChangeHandler(controllerLevel);
	}

	public enum InputMode
	{
		MOUSE_AND_KEY,
		TOUCH,
		TOUCH_SIMULATE,
		CONTROLLER
	}

	public enum TouchButtonSpecial
	{
		None,
		Home,
		Back
	}

	public enum InputControllerType
	{
		None,
		WindowsXBox,
		AndroidXBox,
		AndroidPS3,
		AndroidGeneric,
		AndroidSamsung,
		ProjectShield,
		MogaPocket,
		MogaPro,
		OUYA,
		Gamestick,
		IOS,
		InControl
	}

	public enum InputControllerLevel
	{
		None,
		Limited,	// button pad only
		Extended,	// analog sticks + button pad
		Full
	}

	public enum ControllerInput
	{
		None,
		/// <summary>
		/// All three aliases share the value 0 with None.
		/// </summary>
		NONE = None, Invalid = None, NULL = None,
		LStickX,
		LStickY,
		RStickX,
		RStickY,
		DpadX,
		DpadY,
		LTrigger,
		RTrigger,
		LBumper,
		RBumper,
		BtnUp,
		BtnDown,
		BtnLeft,
		BtnRight,
		BtnBack,
		BtnStart,
		BtnLStick,
		BtnRStick,
		BtnOther1,
		BtnOther2,
		BtnOther3,
		BtnOther4,
		BtnOther5,
		BtnOther6,
		BtnOther7,
		BtnOther8,
		Touchpanel
	}
	
	/// <summary>
	/// The initializer runs before the constructor body, so the map exists before the constructor's
	/// checkForController can clear it.
	/// </summary>
	public Dictionary<ControllerInput, ControllerInputInfo> mapControllerInput = new Dictionary<ControllerInput, ControllerInputInfo>();
	
	/// <summary>
	/// Controller detection runs first so the map matches the current device. The consumption flags
	/// are then reset before any handler sees this frame's touches.
	/// </summary>
	public void onUpdate()
	{
		checkForController();
		clearConsumedFlags();

		if (inputMode == InputMode.TOUCH)
		{
			touchCount = Input.touchCount;

			if (touchCount > 0)
			{
				for (int i = 0; i < touchCount; i++)
				{
					touch = Input.GetTouch(i);
					// Called before each touch is delivered, once per touch rather than once per
					// frame.
					resetEventBoundsHandler();

					foreach (ProcessTouchHandler h in listTouchHandlers)
					{
						h(touch.position, touch.phase, touch.fingerId, touch.tapCount, touch.deltaPosition, touch.pressure, touch.maximumPossiblePressure);
					}
				}
			}

			// try to detect special touch panel navigation keys
			processTouchSpecialHandler();
			
			if (hasController)
			{
				// Clears per-input consumption so getButtonDownConsume can again return true once
				// this frame.
				foreach (var item in mapControllerInput) {
					item.Value.resetConsume();
				}

				processControllerHandler();
			}
		}
		else if (inputMode == InputMode.CONTROLLER)
		{
			// In CONTROLLER mode the controller handler runs even when hasController is false; in
			// that case the map is empty.
			if (Application.platform == RuntimePlatform.Android)
			{
				// try to detect special touch panel navigation keys
				processTouchSpecialHandler();
			}
			
			// pass onto our controller handling code
			foreach (var item in mapControllerInput) {
				item.Value.resetConsume();
			}

			processControllerHandler();
		}
		else if (inputMode == InputMode.TOUCH_SIMULATE)
		{
			// Default pressure is 1 of 1. Holding E in the editor reports 3 of 6, which is half
			// the maximum.
			float pressure = 1;
			float maxPressure = 1;

			if (Application.isEditor)
			{
				if (Input.GetKey(KeyCode.E))
				{
					pressure = 3;
					maxPressure = 6;
				}
			}

			// Drag updates run before the button checks. On the press frame mouseLeftDown is still
			// false, so only Began is sent; on the release frame a final Moved is sent before
			// Ended.
			if (mouseLeftDown)
			{
				Vector2 currentPos = Input.mousePosition;
				Vector2 posDelta = currentPos - lastPosMouse;
				lastPosMouse = Input.mousePosition;

				resetEventBoundsHandler();
				
				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Moved, 1, 0, posDelta, pressure, maxPressure);
				}
			}

			// The right button simulates two fingers, ids 1 and 2, at the same position with the
			// same delta.
			if (mouseRightDown)
			{
				Vector2 currentPos = Input.mousePosition;
				Vector2 posDelta = currentPos - lastPosMouse;
				lastPosMouse = Input.mousePosition;
				
				resetEventBoundsHandler();
				
				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Moved, 1, 0, posDelta, pressure, maxPressure);

					h(Input.mousePosition, TouchPhase.Moved, 2, 0, posDelta, pressure, maxPressure);
				}
			}
			
			// Button transitions form one else-if chain, so at most one press or release is
			// reported per frame, with the left button checked first.
			if (Input.GetMouseButtonDown(0))
			{
				lastPosMouse = Input.mousePosition;
				mouseLeftDownPos = Input.mousePosition;
				mouseLeftDown = true;
				timeMouseDown = Time.realtimeSinceStartup;
				
				resetEventBoundsHandler();
				
				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero, pressure, maxPressure);
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				mouseLeftDown = false;

				int tapCount = 0;

				// A tap needs a press shorter than 0.3 seconds and a movement under 5% of screen
				// height. On a 1080-pixel-high screen that limit is 54 pixels.
				if ((Time.realtimeSinceStartup - timeMouseDown) < 0.3f &&
				    Vector2.Distance(mouseLeftDownPos, Input.mousePosition) < (Screen.height * 0.05f))
				{
					tapCount = 1;
				}

				resetEventBoundsHandler();
				
				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Ended, 1, tapCount, Vector2.zero, pressure, maxPressure);
				}
			}
			else if (Input.GetMouseButtonDown(1))
			{
				lastPosMouse = Input.mousePosition;
				mouseRightDown = true;
				
				resetEventBoundsHandler();
				
				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero, pressure, maxPressure);

					h(Input.mousePosition, TouchPhase.Began, 2, 0, Vector2.zero, pressure, maxPressure);
				}
			}
			else if (Input.GetMouseButtonUp(1))
			{
				mouseRightDown = false;
				
				resetEventBoundsHandler();
				
				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Ended, 1, 0, Vector2.zero, pressure, maxPressure);

					h(Input.mousePosition, TouchPhase.Ended, 2, 0, Vector2.zero, pressure, maxPressure);
				}
			}
			else if (Input.GetMouseButtonDown(2))
			{
				// The middle button sends Began and then Ended with tapCount 2 in the same frame,
				// a double tap with no drag.
				resetEventBoundsHandler();

				foreach (ProcessTouchHandler h in listTouchHandlers)
				{
					h(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero, pressure, maxPressure);

					h(Input.mousePosition, TouchPhase.Ended, 1, 2, Vector2.zero, pressure, maxPressure);
				}
			}
			
			// try to detect special touch panel navigation keys
			processTouchSpecialHandler();
			
			if (hasController)
			{
				foreach (var item in mapControllerInput) {
					item.Value.resetConsume();
				}

				processControllerHandler();
			}
		}
		else if (inputMode == InputMode.MOUSE_AND_KEY)
		{
			// In this mode all handling is left to the delegate; touch handlers and the controller
			// map are not polled here.
			processMouseAndKeyHandler();
		}
	}
}


/// <summary>
/// Reads one logical controller input through Unity's Input by name, maps axis values and tracks
/// per-frame consumption. Subclasses override the reads for a specific controller library.
/// </summary>
public class ControllerInputInfo
{
	/// <summary>
	/// Shared by every input: the minimum time, in real seconds, between repeated discrete axis
	/// steps.
	/// </summary>
	public static float AXIS_DISCRETE_INTERVAL = 0.5f;


	public string inputName;
	public InputHandler.ControllerInput inputID;
	public bool isAxis;
	public bool invert = false;
	public bool isConsumed = false;
	public bool remapNegativeToPositiveRange = false;
	public float timeNextDiscrete = 0;

	protected float lastValue = 0f;
	protected float scratchValue = 0f;
	protected int lastState = 0;
	protected int scratchState = 0;

	/// <summary>
	/// The name is the enum member's text, such as LStickX, so Unity's input settings must define
	/// an axis or button with exactly that name for the base reads.
	/// </summary>
	public virtual void initialize(InputHandler.ControllerInput inputType)
	{
		inputName = inputType.ToString();
	}

	public void resetConsume()
	{
		isConsumed = false;
	}

	/// <summary>
	/// With remapNegativeToPositiveRange set, -1..1 becomes 0..1 (0.6 gives 0.8), and the result is
	/// negated if invert is set. Without it, invert only flips the sign.
	/// </summary>
	protected float mapAxisRange(float f)
	{
		if (remapNegativeToPositiveRange)
		{
			if (invert)
			{
				return (-0.5f * (f+1f));
			}
			else
			{
				return (0.5f * (f+1f));
			}
		}
		else
		{
			if (invert)
			{
				return (-1f * f);
			}
		}

		return f;
	}

	public virtual float getAxis()
	{
		return mapAxisRange(Input.GetAxis(inputName));
	}

	/// <summary>
	/// Values with a magnitude under 0.5 give 0: 0.49 gives 0, 0.5 gives 1 and -0.7 gives -1.
	/// </summary>
	public virtual int getAxisDiscrete()
	{
		lastValue = mapAxisRange(Input.GetAxis(inputName));

		if (Mathf.Abs(lastValue) < 0.5f)
			return 0;

		if (lastValue >= 0.5f)
			return 1;

		return -1;
	}

	/// <summary>
	/// The first push past 0.5 returns a step at once because timeNextDiscrete starts at 0. Holding
	/// it returns 0 until 0.5 real seconds pass, then another step. Going back into the dead zone
	/// resets the timer, so the next push steps immediately.
	/// </summary>
	public virtual int getAxisDiscreteWithInterval()
	{
		lastValue = mapAxisRange(Input.GetAxis(inputName));

		if (Mathf.Abs(lastValue) < 0.5f)
		{
			timeNextDiscrete = 0f;

			return 0;
		}

		// Time.realtimeSinceStartup is unaffected by Time.timeScale, so the repeat interval does
		// not stretch or shrink with game speed.
		if (Time.realtimeSinceStartup > timeNextDiscrete)
		{
			timeNextDiscrete = Time.realtimeSinceStartup + ControllerInputInfo.AXIS_DISCRETE_INTERVAL;

			if (lastValue >= 0.5f)
				return 1;
			
			return -1;
		}

		return 0;
	}

	public virtual bool getButtonDown()
	{
		return Input.GetButtonDown(inputName);
	}
	
	/// <summary>
	/// Within one frame only the first caller sees true. Later callers get false until
	/// resetConsume, which onUpdate runs before processControllerHandler.
	/// </summary>
	public virtual bool getButtonDownConsume()
	{
		if (isConsumed) return false;

		if (Input.GetButtonDown(inputName))
		{
			isConsumed = true;
			return true;
		}
		
		return false;
	}

	public virtual bool getButtonUp()
	{
		return Input.GetButtonUp(inputName);
	}

	public virtual bool getButton()
	{
		return Input.GetButton(inputName);
	}
}

/// <summary>
/// Reads the same logical inputs from InControl's active device instead of Unity's named axes.
/// </summary>
public class ControllerInputInControl : ControllerInputInfo
{
	/// <summary>
	/// Static, so initializeInput records its first call for all instances, and later calls return
	/// early.
	/// </summary>
	protected static bool initialized = false;
	
	protected InputHandler.ControllerInput inputType;

	public override void initialize(InputHandler.ControllerInput inputType)
	{
		inputName = inputType.ToString();
		this.inputType = inputType;
	}
	
	public static void initializeInput()
	{
		if (initialized)
		{
			return;
		}
		
		initialized = true;
	}
	
	/// <summary>
	/// Inputs outside the eight listed here read as 0 before mapping. With remap set they therefore
	/// return 0.5, or -0.5 if inverted.
	/// </summary>
	public override float getAxis()
	{
		scratchValue = 0f;
		
		if (inputType == InputHandler.ControllerInput.LStickX)
		{
			scratchValue = InControl.InputManager.ActiveDevice.LeftStickX.Value;
		}
		else if (inputType == InputHandler.ControllerInput.RStickX)
		{
			scratchValue = InControl.InputManager.ActiveDevice.RightStickX.Value;
		}
		else if (inputType == InputHandler.ControllerInput.LStickY)
		{
			scratchValue = InControl.InputManager.ActiveDevice.LeftStickY.Value;
		}
		else if (inputType == InputHandler.ControllerInput.RStickY)
		{
			scratchValue = InControl.InputManager.ActiveDevice.RightStickY.Value;
		}
		else if (inputType == InputHandler.ControllerInput.DpadX)
		{
			scratchValue = InControl.InputManager.ActiveDevice.DPadX;
		}
		else if (inputType == InputHandler.ControllerInput.DpadY)
		{
			scratchValue = InControl.InputManager.ActiveDevice.DPadY;
		}
		else if (inputType == InputHandler.ControllerInput.LTrigger)
		{
			scratchValue = InControl.InputManager.ActiveDevice.LeftTrigger.Value;
		}
		else if (inputType == InputHandler.ControllerInput.RTrigger)
		{
			scratchValue = InControl.InputManager.ActiveDevice.RightTrigger.Value;
		}
		return mapAxisRange(scratchValue);
	}
	
	public override int getAxisDiscrete()
	{
		// getAxis already applies mapAxisRange, so its result is used as returned. With invert set,
		// a raw 0.8 becomes -0.8. With the range remap set, a raw 0.6 becomes 0.8.
		lastValue = getAxis();
		
		if (Mathf.Abs(lastValue) < 0.5f)
			return 0;
		
		if (lastValue >= 0.5f)
			return 1;
		
		return -1;
	}
	
	public override int getAxisDiscreteWithInterval()
	{
		// As in getAxisDiscrete, the value from getAxis is already mapped. Any change to mapAxisRange
		// therefore affects these results once.
		lastValue = getAxis();
		
		if (Mathf.Abs(lastValue) < 0.5f)
		{
			timeNextDiscrete = 0f;
			
			return 0;
		}
		
		if (Time.realtimeSinceStartup > timeNextDiscrete)
		{
			timeNextDiscrete = Time.realtimeSinceStartup + ControllerInputInfo.AXIS_DISCRETE_INTERVAL;
			
			if (lastValue >= 0.5f)
				return 1;
			
			return -1;
		}
		
		return 0;
	}

	/// <summary>
	/// Face buttons map by position: BtnDown to Action1, BtnRight to Action2, BtnLeft to Action3
	/// and BtnUp to Action4. Inputs not listed, such as BtnOther1 and Touchpanel, always return
	/// false. getButtonUp and getButton follow the same mapping.
	/// </summary>
	public override bool getButtonDown()
	{
		if (inputType == InputHandler.ControllerInput.BtnLeft)
		{
			return InControl.InputManager.ActiveDevice.Action3.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRight)
		{
			return InControl.InputManager.ActiveDevice.Action2.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnDown)
		{
			return InControl.InputManager.ActiveDevice.Action1.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnUp)
		{
			return InControl.InputManager.ActiveDevice.Action4.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.RBumper)
		{
			return InControl.InputManager.ActiveDevice.RightBumper.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.LBumper)
		{
			return InControl.InputManager.ActiveDevice.LeftBumper.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnLStick)
		{
			return InControl.InputManager.ActiveDevice.LeftStickButton.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRStick)
		{
			return InControl.InputManager.ActiveDevice.RightStickButton.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnStart)
		{
			return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Start).WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnBack)
		{
			return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Back).WasPressed;
		}
		return false;
	}
	
	/// <summary>
	/// Same consumption rule as the base class, but the press comes from the InControl mapping in
	/// getButtonDown.
	/// </summary>
	public override bool getButtonDownConsume()
	{
		if (isConsumed) return false;
		
		if (getButtonDown())
		{
			isConsumed = true;
			return true;
		}
		
		return false;
	}
	
	public override bool getButtonUp()
	{
		if (inputType == InputHandler.ControllerInput.BtnLeft)
		{
			return InControl.InputManager.ActiveDevice.Action3.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRight)
		{
			return InControl.InputManager.ActiveDevice.Action2.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnDown)
		{
			return InControl.InputManager.ActiveDevice.Action1.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnUp)
		{
			return InControl.InputManager.ActiveDevice.Action4.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.RBumper)
		{
			return InControl.InputManager.ActiveDevice.RightBumper.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.LBumper)
		{
			return InControl.InputManager.ActiveDevice.LeftBumper.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnLStick)
		{
			return InControl.InputManager.ActiveDevice.LeftStickButton.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRStick)
		{
			return InControl.InputManager.ActiveDevice.RightStickButton.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnStart)
		{
			return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Start).WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnBack)
		{
			return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Back).WasReleased;
		}
		return false;
	}

	public override bool getButton()
	{
		if (inputType == InputHandler.ControllerInput.BtnLeft)
		{
			return InControl.InputManager.ActiveDevice.Action3.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRight)
		{
			return InControl.InputManager.ActiveDevice.Action2.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnDown)
		{
			return InControl.InputManager.ActiveDevice.Action1.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnUp)
		{
			return InControl.InputManager.ActiveDevice.Action4.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.RBumper)
		{
			return InControl.InputManager.ActiveDevice.RightBumper.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.LBumper)
		{
			return InControl.InputManager.ActiveDevice.LeftBumper.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnLStick)
		{
			return InControl.InputManager.ActiveDevice.LeftStickButton.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRStick)
		{
			return InControl.InputManager.ActiveDevice.RightStickButton.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnStart)
		{
			return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Start).IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnBack)
		{
			return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Back).IsPressed;
		}
		return false;
	}
}
