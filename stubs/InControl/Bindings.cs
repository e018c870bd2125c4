// Stands in for the InControl input library; it is not InControl.
using System;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// One source an action reads; values are 0 or more.
	/// </summary>
	internal abstract class Binding
	{
		internal abstract float GetValue(PlayerActionSet owner);
	}

	/// <summary>
	/// A keyboard key: 1 while held, else 0.
	/// </summary>
	internal sealed class KeyBinding : Binding
	{
		private readonly KeyCode keyCode;

		// Key and KeyCode name the keys alike.
		internal KeyBinding(Key key)
		{
			keyCode = (KeyCode)Enum.Parse(typeof(KeyCode), key.ToString());
		}

		internal override float GetValue(PlayerActionSet owner)
		{
			return Input.GetKey(keyCode) ? 1f : 0f;
		}
	}

	/// <summary>
	/// A mouse button (1 while held) or one direction of the mouse's movement since the last frame,
	/// in pixels.
	/// </summary>
	internal sealed class MouseBinding : Binding
	{
		private readonly Mouse control;

		internal MouseBinding(Mouse control)
		{
			this.control = control;
		}

		internal override float GetValue(PlayerActionSet owner)
		{
			switch (control)
			{
				case Mouse.LeftButton: return Input.GetMouseButton(0) ? 1f : 0f;
				case Mouse.RightButton: return Input.GetMouseButton(1) ? 1f : 0f;
				case Mouse.MiddleButton: return Input.GetMouseButton(2) ? 1f : 0f;
				case Mouse.PositiveX: return Math.Max(0f, Input.mouseDelta.x);
				case Mouse.NegativeX: return Math.Max(0f, -Input.mouseDelta.x);
				case Mouse.PositiveY: return Math.Max(0f, Input.mouseDelta.y);
				case Mouse.NegativeY: return Math.Max(0f, -Input.mouseDelta.y);
				default: return 0f;
			}
		}
	}

	/// <summary>
	/// A control of the set's device, or of the active device when the set has none.
	/// </summary>
	internal sealed class DeviceBinding : Binding
	{
		private readonly InputControlType control;

		internal DeviceBinding(InputControlType control)
		{
			this.control = control;
		}

		internal override float GetValue(PlayerActionSet owner)
		{
			return Math.Max(0f, owner.ReadDevice.GetValue(control));
		}
	}
}
