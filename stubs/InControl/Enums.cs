// Stands in for the InControl input library; it is not InControl.
namespace InControl
{
	/// <summary>
	/// Keyboard keys an action can be bound to. Each maps to the UnityEngine.KeyCode of the same name.
	/// </summary>
	public enum Key
	{
		Space,
		E,
		X,
		Q,
		Z,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		W,
		S,
		A,
		D,
		Escape,
		Return
	}

	/// <summary>
	/// Mouse buttons and the four directions of mouse movement.
	/// </summary>
	public enum Mouse
	{
		LeftButton,
		RightButton,
		MiddleButton,
		PositiveX,
		NegativeX,
		PositiveY,
		NegativeY
	}

	/// <summary>
	/// Controls of a device. The stick directions are read from the stick axes, which are what a
	/// device stores.
	/// </summary>
	public enum InputControlType
	{
		Action1,
		Action2,
		Action3,
		Action4,
		RightBumper,
		RightTrigger,
		LeftBumper,
		LeftTrigger,
		LeftStickUp,
		LeftStickDown,
		LeftStickLeft,
		LeftStickRight,
		RightStickUp,
		RightStickDown,
		RightStickLeft,
		RightStickRight,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		Start,
		Back,
		LeftStickX,
		LeftStickY,
		RightStickX,
		RightStickY
	}
}
