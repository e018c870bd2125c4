// Stands in for the Unity engine's audio; it is not the Unity engine. No sound is made: a source
// keeps its clip and settings and runs its play time on with the frames.
namespace UnityEngine
{
	/// <summary>
	/// A plain asset: the placeholder clip has a name and a length in seconds.
	/// </summary>
	public class AudioClip : Object
	{
		private float _length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			_length = length;
		}

		public float length
		{
			get { return _length; }
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		private bool playing;
		private float _time;

		public bool isPlaying
		{
			get { return playing; }
		}

		public float time
		{
			get { return _time; }
			set { _time = value; }
		}

		public void Play()
		{
			_time = 0f;
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
			_time = 0f;
		}

		/// <summary>
		/// Plays a clip once over the current one without changing clip; nothing is heard.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		/// <summary>
		/// Time runs on with unscaled frame time while playing; a source stops at the clip's end,
		/// or wraps when it loops.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			if (!playing || clip == null)
				return;
			_time += deltaTime;
			if (_time >= clip.length)
			{
				if (loop && clip.length > 0)
					_time %= clip.length;
				else
					Stop();
			}
		}
	}
}
