// Stands in for the InControl input library; it is not InControl.
using System;
using System.Collections.Generic;

namespace InControl
{
	/// <summary>
	/// A device holding one value per control: stick axes from -1 to 1, buttons 0 or 1.
	/// Controls never set read 0.
	/// </summary>
	public class InputDevice
	{
		/// <summary>
		/// The device read when none is attached; every control reads 0 and setting is ignored.
		/// </summary>
		public static readonly InputDevice Null = new InputDevice("None");

		private readonly Dictionary<InputControlType, float> values = new Dictionary<InputControlType, float>();

		// Stamp from InputManager's change counter, taken when a control was last set; 0 when never.
		internal int changeStamp;

		public InputControl LeftStickX { get; private set; }
		public InputControl LeftStickY { get; private set; }
		public InputControl Action1 { get; private set; }
		public InputControl Action2 { get; private set; }

		public InputDevice(string name)
		{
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
				case InputControlType.LeftStickLeft: return Part(InputControlType.LeftStickX, -1f);
				case InputControlType.LeftStickRight: return Part(InputControlType.LeftStickX, 1f);
				case InputControlType.LeftStickDown: return Part(InputControlType.LeftStickY, -1f);
				case InputControlType.LeftStickUp: return Part(InputControlType.LeftStickY, 1f);
				case InputControlType.RightStickLeft: return Part(InputControlType.RightStickX, -1f);
				case InputControlType.RightStickRight: return Part(InputControlType.RightStickX, 1f);
				case InputControlType.RightStickDown: return Part(InputControlType.RightStickY, -1f);
				case InputControlType.RightStickUp: return Part(InputControlType.RightStickY, 1f);
				default: return Stored(control);
			}
		}

		// The positive or negative part of an axis, as a positive number.
		private float Part(InputControlType axis, float sign)
		{
			return Math.Max(0f, sign * Stored(axis));
		}

		private float Stored(InputControlType control)
		{
			float value;
			return values.TryGetValue(control, out value) ? value : 0f;
		}
	}
}
