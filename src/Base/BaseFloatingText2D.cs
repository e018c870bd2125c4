/*
 * Runs the same timed show, move and remove cycle as the 3D floating text, but moves in x and y
 * through BaseTravel2D, waits on a BaseTransition2D and does not turn toward the camera. Start
 * needs that transition and a TextMesh on the same object.
 */
namespace Base {
	/// <summary>
	/// Base floating text 2D.
	/// </summary>
	public class BaseFloatingText2D : BaseMonoBehaviour2D {
		public bool useScaledTime = true;
		public string text = string.Empty;
		public int fontSize = 10;
		public UnityEngine.Color color = UnityEngine.Color.white;
		
		public float speedX;
		public float speedY = 3f;
		
		public float waitStartTime = 0f;
		public float waitEndTime = 0.5f;
		public float travelTime = 2f;
		
		protected bool traveling = false;
		protected float currentTime = 0f;
		
		private BaseTransition2D transition;
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start () {
			transition = GetComponent<BaseTransition2D>();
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
				if (currentTime >= waitStartTime && (currentTime <= waitStartTime + travelTime) && !traveling) {
					traveling = true;
					// The velocity is split into a unit direction and its length as the speed;
					// speedX 0 and speedY 3 give straight up at 3.
					BaseTravel2D.WithSpeedInTime(gameObject, new UnityEngine.Vector2(speedX, speedY).normalized, new UnityEngine.Vector2(speedX, speedY).magnitude, travelTime);
				} else if (currentTime > waitStartTime + travelTime + waitEndTime) {
					// Reached on each frame after both waits plus the travel time, 2.5 seconds
					// with the defaults.
					gameObject.RemoveWithTransition(true);
				}
			}
		}
	}
}
