// Stand-in for the InControl plug-in (gamepad input): no device is attached, so the active device is InputDevice.Null and every control reads 0, never pressed.
namespace InControl
{
	public enum InputControlType
	{
		Start,
		Back
	}

	public class InputControl
	{
		public float Value { get; private set; }
		public bool IsPressed { get { return Value != 0f; } }
		public bool WasPressed { get; private set; }
		public bool WasReleased { get; private set; }

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice(false);

		public readonly bool IsKnown;

		public readonly InputControl LeftStickX = new InputControl();
		public readonly InputControl LeftStickY = new InputControl();
		public readonly InputControl RightStickX = new InputControl();
		public readonly InputControl RightStickY = new InputControl();
		public readonly InputControl DPadX = new InputControl();
		public readonly InputControl DPadY = new InputControl();
		public readonly InputControl LeftTrigger = new InputControl();
		public readonly InputControl RightTrigger = new InputControl();
		public readonly InputControl LeftBumper = new InputControl();
		public readonly InputControl RightBumper = new InputControl();
		public readonly InputControl LeftStickButton = new InputControl();
		public readonly InputControl RightStickButton = new InputControl();
		public readonly InputControl Action1 = new InputControl();
		public readonly InputControl Action2 = new InputControl();
		public readonly InputControl Action3 = new InputControl();
		public readonly InputControl Action4 = new InputControl();
		readonly InputControl start = new InputControl();
		readonly InputControl back = new InputControl();

		InputDevice(bool isKnown)
		{
			IsKnown = isKnown;
		}

		public InputControl GetControl(InputControlType controlType)
		{
			return controlType == InputControlType.Start ? start : back;
		}
	}

	public static class InputManager
	{
		/// <summary>
		/// Always the Null device, even with a gamepad attached; InControl returns the attached
		/// active device and falls back to InputDevice.Null only when none is attached.
		/// </summary>
		public static InputDevice ActiveDevice { get { return InputDevice.Null; } }
	}
}
