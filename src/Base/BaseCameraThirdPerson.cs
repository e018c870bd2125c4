/*
 * Declares a third-person camera component that adds nothing to its base class.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
	public class BaseCameraThirdPerson : BaseMonoBehaviour
	{
		public BaseCameraThirdPerson()
		{
		}
	}
}
