// Stands in for the Unity engine's scene loading; it is not the Unity engine. Loading is
// instant: the switch happens at the end of the frame in which activation is allowed.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string sceneName;
		internal LoadSceneMode mode;
		internal bool done;

		public bool allowSceneActivation { get; set; }

		/// <summary>
		/// 0.9 while activation is held back, 1 once the scene has switched.
		/// </summary>
		public float progress
		{
			get { return done ? 1f : 0.9f; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation load = new AsyncOperation { sceneName = sceneName, mode = mode, allowSceneActivation = true };
			World.loads.Add(load);
			return load;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = World.activeScene };
		}
	}
}
