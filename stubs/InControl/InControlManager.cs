// Stands in for the InControl input library; it is not InControl.
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// Moves the input on by one frame. Several of them are harmless, since each action is
	/// evaluated at most once per frame.
	/// </summary>
	public class InControlManager : MonoBehaviour
	{
		private void Update()
		{
			InputManager.UpdateActions();
		}
	}
}
