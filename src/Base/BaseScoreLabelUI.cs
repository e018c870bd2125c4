namespace Base {
	/// <summary>
	/// Base score label user interface.
	/// </summary>
	public class BaseScoreLabelUI : BaseMonoBehaviour {
		
		/// <summary>
		/// Use scaled time.
		/// </summary>
		public bool useScaledTime = false;

		/// <summary>
		/// The score.
		/// </summary>
		public int score = 0;

		/// <summary>
		/// The show score.
		/// </summary>
		protected int showScore = 0;
		
		/// <summary>
		/// The step.
		/// </summary>
		public int step = 1000;
		
		/// <summary>
		/// The text.
		/// </summary>
		protected UnityEngine.UI.Text text;
		
		/// <summary>
		/// The awake this instance.
		/// </summary>
		protected virtual void Awake() {
			text = GetComponent<UnityEngine.UI.Text>();
		}
		
		/// <summary>
		/// The update this instance.
		/// </summary>
		protected virtual void Update () {
			if (score != showScore) {
				// Moves toward the target by step per second, at least 1 a frame, and rounds; 1000
				// per second at 60 frames climbs about 17 per frame.
				showScore = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.MoveTowards(showScore, score, UnityEngine.Mathf.Max(1f, step * (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime))));
				text.text = showScore.ToString();
			}
		}
	}
}
