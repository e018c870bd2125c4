/*
 * Declares a first-person camera component that adds nothing to its base class.
 */
using UnityEngine;

namespace Base
{
	public class BaseCameraFirstPerson : BaseMonoBehaviour
	{
		public BaseCameraFirstPerson()
		{
		}
	}
}
