/*
 * Declares a fixed-axis camera component that adds nothing to its base class.
 */
using UnityEngine;

namespace Base
{
	public class BaseCameraFixedAxis : BaseMonoBehaviour
	{
		public BaseCameraFixedAxis()
		{
		}
	}
}
