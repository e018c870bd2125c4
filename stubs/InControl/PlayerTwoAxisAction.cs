// Stands in for the InControl input library; it is not InControl.
namespace InControl
{
	/// <summary>
	/// Two axes made from four actions: X is positive X minus negative X, Y likewise.
	/// </summary>
	public class PlayerTwoAxisAction
	{
		private readonly PlayerAction negativeX;
		private readonly PlayerAction positiveX;
		private readonly PlayerAction negativeY;
		private readonly PlayerAction positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			this.negativeX = negativeX;
			this.positiveX = positiveX;
			this.negativeY = negativeY;
			this.positiveY = positiveY;
		}

		public float X
		{
			get { return positiveX.Value - negativeX.Value; }
		}

		public float Y
		{
			get { return positiveY.Value - negativeY.Value; }
		}
	}
}
