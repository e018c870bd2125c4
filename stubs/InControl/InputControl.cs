// Stands in for the InControl input library; it is not InControl.
namespace InControl
{
	/// <summary>
	/// One control of a device, read live from the device's stored value.
	/// </summary>
	public class InputControl
	{
		private readonly InputDevice device;
		private readonly InputControlType type;

		internal InputControl(InputDevice device, InputControlType type)
		{
			this.device = device;
			this.type = type;
		}

		/// <summary>
		/// True while the value is not 0.
		/// </summary>
		public bool IsPressed
		{
			get { return device.GetValue(type) != 0f; }
		}

		public static implicit operator float(InputControl control)
		{
			return control == null ? 0f : control.device.GetValue(control.type);
		}
	}
}
