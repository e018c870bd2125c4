using UnityEngine;

namespace Base
{
	/// <summary>
	/// Base of a scene's logic object; subclasses set themselves up in Awake.
	/// </summary>
	public abstract class BaseSceneLogic : BaseMonoBehaviour
	{
		protected virtual void Awake()
		{
		}
	}
}
