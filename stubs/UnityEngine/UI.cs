// Stands in for the Unity engine's UI; it is not the Unity engine. Nothing is drawn: these keep
// the state the scripts set and read.
namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
