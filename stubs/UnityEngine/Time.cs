// Stands in for the Unity engine's clock; it is not the Unity engine. Time is simulated: each
// frame the host steps it by a given amount, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		private static float _timeScale = 1f;

		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static int frameCount { get; set; }

		public static float deltaTime
		{
			get { return unscaledDeltaTime * _timeScale; }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		internal static void Reset()
		{
			_timeScale = 1f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
