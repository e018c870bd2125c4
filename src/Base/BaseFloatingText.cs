/*
 * Shows a text mesh with the inspector-set text, size and color, waits, moves it at the set speed
 * for the travel time, waits again and then removes it with a transition, turning it each frame to
 * match the main camera. Start needs a BaseTransition and a TextMesh on the same object, and the
 * clock only runs while no in or out transition plays.
 */
namespace Base {
	/// <summary>
	/// Base floating text.
	/// </summary>
	public class BaseFloatingText : BaseMonoBehaviour {
		public bool useScaledTime = true;
		public string text = string.Empty;
		public int fontSize = 10;
		public UnityEngine.Color color = UnityEngine.Color.white;
		
		public float speedX;
		public float speedY = 3f;
		public float speedZ;
		
		public float waitStartTime = 0f;
		public float waitEndTime = 0.5f;
		public float travelTime = 2f;
		
		protected bool traveling = false;
		protected float currentTime = 0f;
		
		private BaseTransition transition;
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start () {
			transition = GetComponent<BaseTransition>();
			UnityEngine.TextMesh tm = GetComponent<UnityEngine.TextMesh>();
			tm.text = text;
			tm.fontSize = fontSize;
			tm.color = color;
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		protected virtual void Update () {
			if (!transition.onTransitionIn && !transition.onTransitionOut) {
				currentTime += useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime;
				// Travel starts once, on the first frame whose clock falls inside the window; if
				// one frame carries the clock past waitStartTime + travelTime first, the travel is
				// skipped.
				if (currentTime >= waitStartTime && (currentTime <= waitStartTime + travelTime) && !traveling) {
					traveling = true;
					BaseTravel.WithSpeedInTime(gameObject, new UnityEngine.Vector3(speedX, speedY, speedZ).normalized, new UnityEngine.Vector3(speedX, speedY, speedZ).magnitude, travelTime);
				} else if (currentTime > waitStartTime + travelTime + waitEndTime) {
					// Reached on each frame once the clock passes both waits plus the travel time,
					// 0 + 2 + 0.5 = 2.5 seconds with the defaults.
					gameObject.RemoveWithTransition(true);
				}
				// Copies the main camera's local rotation, so the text keeps the camera's facing.
				transform.localRotation = UnityEngine.Camera.main.transform.localRotation;
			}
		}
	}
}
