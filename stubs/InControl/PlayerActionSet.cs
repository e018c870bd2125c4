// Stands in for the InControl input library; it is not InControl.
namespace InControl
{
	/// <summary>
	/// A player's named actions and the device their InputControlType bindings read.
	/// </summary>
	public abstract class PlayerActionSet
	{
		/// <summary>
		/// The device the bindings read; null reads InputManager.ActiveDevice.
		/// </summary>
		public InputDevice Device { get; set; }

		public PlayerAction CreatePlayerAction(string name)
		{
			PlayerAction action = new PlayerAction(this);
			InputManager.RegisterAction(action);
			return action;
		}

		public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
		}

		// The device read right now.
		internal InputDevice ReadDevice
		{
			get { return Device ?? InputManager.ActiveDevice; }
		}
	}
}
