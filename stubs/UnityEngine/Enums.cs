// Stands in for the Unity engine's enums and attributes; it is not the Unity engine.
namespace UnityEngine
{
	public enum KeyCode
	{
		Space,
		Return,
		Escape,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		A,
		D,
		E,
		Q,
		S,
		W,
		X,
		Z
	}

	public enum Space
	{
		World
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public class HideInInspector : System.Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}
}
