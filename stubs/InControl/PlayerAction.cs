// Stands in for the InControl input library; it is not InControl.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// An action whose value is the largest of its bindings' values. It is evaluated at most
	/// once per frame, on the first read, so WasPressed and WasReleased hold for that whole frame.
	/// </summary>
	public class PlayerAction
	{
		private readonly PlayerActionSet owner;
		private readonly List<Binding> bindings = new List<Binding>();

		private int lastFrame = -1;
		private float value;
		private bool isPressed;
		private bool wasPressed;
		private bool wasReleased;

		internal PlayerAction(PlayerActionSet owner)
		{
			this.owner = owner;
		}

		public void AddDefaultBinding(Key key)
		{
			bindings.Add(new KeyBinding(key));
		}

		public void AddDefaultBinding(Mouse control)
		{
			bindings.Add(new MouseBinding(control));
		}

		public void AddDefaultBinding(InputControlType control)
		{
			bindings.Add(new DeviceBinding(control));
		}

		/// <summary>
		/// True while the value is not 0.
		/// </summary>
		public bool IsPressed
		{
			get { Evaluate(); return isPressed; }
		}

		/// <summary>
		/// True in the frame the action became pressed.
		/// </summary>
		public bool WasPressed
		{
			get { Evaluate(); return wasPressed; }
		}

		/// <summary>
		/// True in the frame the action stopped being pressed.
		/// </summary>
		public bool WasReleased
		{
			get { Evaluate(); return wasReleased; }
		}

		internal float Value
		{
			get { Evaluate(); return value; }
		}

		/// <summary>
		/// Reads the bindings, unless that was already done this frame.
		/// </summary>
		internal void Evaluate()
		{
			int frame = Time.frameCount;
			if (frame == lastFrame)
				return;
			lastFrame = frame;

			float newValue = 0f;
			for (int i = 0; i < bindings.Count; i++)
				newValue = Math.Max(newValue, bindings[i].GetValue(owner));

			bool wasPressedBefore = isPressed;
			value = newValue;
			isPressed = newValue != 0f;
			wasPressed = isPressed && !wasPressedBefore;
			wasReleased = !isPressed && wasPressedBefore;
		}
	}
}
