/*
 * Empty subclass of BaseMonoBehaviour; it adds no members of its own.
 */
using UnityEngine;

namespace Base
{
	public class BaseCamera : BaseMonoBehaviour
	{
	}
}
