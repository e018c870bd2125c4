// Stands in for the InControl input library; it is not InControl.
using System;
using System.Collections.Generic;

namespace InControl
{
	/// <summary>
	/// A named device holding one value per control: stick axes from -1 to 1, buttons 0 or 1.
	/// Controls never set read 0.
	/// </summary>
	public class InputDevice
	{
		/// <summary>
		/// The device read when none is attached; every control reads 0 and setting is ignored.
		/// </summary>
		public static readonly InputDevice Null = new InputDevice("None");

		internal readonly string name;
		private readonly Dictionary<InputControlType, float> values = new Dictionary<InputControlType, float>();

		// Stamp from InputManager's change counter, taken when a control was last set; 0 when never.
		internal int changeStamp;

		public InputControl LeftStickX { get; private set; }
		public InputControl LeftStickY { get; private set; }
		public InputControl Action1 { get; private set; }
		public InputControl Action2 { get; private set; }

		public InputDevice(string name)
		{
			this.name = name;
			LeftStickX = new InputControl(this, InputControlType.LeftStickX);
			LeftStickY = new InputControl(this, InputControlType.LeftStickY);
			Action1 = new InputControl(this, InputControlType.Action1);
			Action2 = new InputControl(this, InputControlType.Action2);
		}

		/// <summary>
		/// Host side: sets a control's value and marks this device as the most recently changed.
		/// A stick is set through its X and Y axes.
		/// </summary>
		public void SetControl(InputControlType control, float value)
		{
			if (this == Null)
				return;

			values[control] = value;
			changeStamp = InputManager.NextChangeStamp();
		}

		/// <summary>
		/// The control's value; a stick direction is the matching part of its axis, as a positive
		/// number.
		/// </summary>
		internal float GetValue(InputControlType control)
		{
			switch (control)
			{
				case InputControlType.LeftStickLeft:
				case InputControlType.RightStickLeft:
				case InputControlType.LeftStickDown:
				case InputControlType.RightStickDown:
					return Math.Max(0f, -Stored(AxisOf(control)));
				case InputControlType.LeftStickRight:
				case InputControlType.RightStickRight:
				case InputControlType.LeftStickUp:
				case InputControlType.RightStickUp:
					return Math.Max(0f, Stored(AxisOf(control)));
				default:
					return Stored(control);
			}
		}

		private float Stored(InputControlType control)
		{
			float value;
			return values.TryGetValue(control, out value) ? value : 0f;
		}

		// The axis a stick direction is read from; any other control maps to itself.
		private static InputControlType AxisOf(InputControlType control)
		{
			switch (control)
			{
				case InputControlType.LeftStickLeft:
				case InputControlType.LeftStickRight:
					return InputControlType.LeftStickX;
				case InputControlType.LeftStickUp:
				case InputControlType.LeftStickDown:
					return InputControlType.LeftStickY;
				case InputControlType.RightStickLeft:
				case InputControlType.RightStickRight:
					return InputControlType.RightStickX;
				case InputControlType.RightStickUp:
				case InputControlType.RightStickDown:
					return InputControlType.RightStickY;
				default:
					return control;
			}
		}
	}
}
