using UnityEngine;

namespace Base
{
	public abstract class BaseSingleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour 
	{
		protected static T _instance;
		/// <summary>
		/// The first read finds an existing instance in the scene, or makes a GameObject named
		/// after the type.
		/// </summary>
		public static T instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = GameObject.FindObjectOfType<T>();
					if(_instance == null)
					{
						GameObject g = new GameObject(typeof(T).Name);
						_instance = g.AddComponent<T>();
					}
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// The first instance that wakes, or the one the getter already found, is kept across scene
		/// loads; any later duplicate destroys its whole GameObject.
		/// </summary>
		protected virtual void Awake()
		{
			if(_instance == null || _instance == this)
			{
				_instance = this as T;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
