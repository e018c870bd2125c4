// Stands in for the Unity engine's input; it is not the Unity engine. The host sets the state
// through EngineHost; Down and Up are true in the frame the button changed.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool[] mouseButtons = new bool[3];
		internal static bool[] lastMouseButtons = new bool[3];
		internal static Vector3 lastMousePosition;
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Vector2 mouseScrollDelta { get; internal set; }

		/// <summary>
		/// How far the mouse moved since the last frame, in pixels.
		/// </summary>
		internal static Vector3 mouseDelta
		{
			get { return mousePosition - lastMousePosition; }
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return mouseButtons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtons[button] && !lastMouseButtons[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !mouseButtons[button] && lastMouseButtons[button];
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		internal static void EndFrame()
		{
			mouseButtons.CopyTo(lastMouseButtons, 0);
			lastMousePosition = mousePosition;
		}

		internal static void Reset()
		{
			keys.Clear();
			mouseButtons = new bool[3];
			lastMouseButtons = new bool[3];
			mousePosition = Vector3.zero;
			lastMousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
			touches = new Touch[0];
		}
	}
}
