// Stands in for the Unity engine's enums and attributes; it is not the Unity engine.
namespace UnityEngine
{
	public enum KeyCode
	{
		None,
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
		World,
		Self
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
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
