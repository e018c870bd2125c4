// Stands in for the InControl input library; it is not InControl.
using System;
using System.Collections.Generic;

namespace InControl
{
	/// <summary>
	/// Keeps the attached devices and every PlayerAction created, which InControlManager brings up
	/// to date each frame.
	/// </summary>
	public static class InputManager
	{
		private static readonly List<InputDevice> devices = new List<InputDevice>();
		private static readonly List<PlayerAction> actions = new List<PlayerAction>();
		private static int changeCounter;

		/// <summary>
		/// Raised when an attached device is detached.
		/// </summary>
		public static event Action<InputDevice> OnDeviceDetached;

		/// <summary>
		/// The attached device whose controls changed most recently; on a tie the one attached
		/// first. InputDevice.Null when none is attached.
		/// </summary>
		public static InputDevice ActiveDevice
		{
			get
			{
				InputDevice active = InputDevice.Null;
				int stamp = -1;
				for (int i = 0; i < devices.Count; i++)
				{
					if (devices[i].changeStamp > stamp)
					{
						active = devices[i];
						stamp = active.changeStamp;
					}
				}
				return active;
			}
		}

		/// <summary>
		/// Host side: attaches a device; attaching it again does nothing.
		/// </summary>
		public static void AttachDevice(InputDevice device)
		{
			if (device == InputDevice.Null || devices.Contains(device))
				return;
			devices.Add(device);
		}

		/// <summary>
		/// Host side: detaches a device and raises OnDeviceDetached when it was attached.
		/// </summary>
		public static void DetachDevice(InputDevice device)
		{
			if (device == null || !devices.Remove(device))
				return;
			Action<InputDevice> handler = OnDeviceDetached;
			if (handler != null)
				handler(device);
		}

		/// <summary>
		/// Host side: forgets the devices, the OnDeviceDetached handlers, the actions and the change
		/// counter.
		/// </summary>
		public static void Reset()
		{
			for (int i = 0; i < devices.Count; i++)
				devices[i].changeStamp = 0;
			devices.Clear();
			actions.Clear();
			OnDeviceDetached = null;
			changeCounter = 0;
		}

		internal static int NextChangeStamp()
		{
			return ++changeCounter;
		}

		internal static void RegisterAction(PlayerAction action)
		{
			actions.Add(action);
		}

		/// <summary>
		/// Brings every action up to date for this frame; actions already read this frame stay as
		/// they are.
		/// </summary>
		internal static void UpdateActions()
		{
			for (int i = 0; i < actions.Count; i++)
				actions[i].Evaluate();
		}
	}
}
