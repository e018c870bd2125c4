namespace Base {
	/// <summary>
	/// Base input listener.
	/// </summary>
	public class BaseInputListener : UnityEngine.MonoBehaviour {
		/// <summary>
		/// Determines if <see cref="inputEnabled"/> field is set to <c>true</c>.
		/// </summary>
		public bool inputEnabled = true;
		
		/// <summary>
		/// The group.
		/// </summary>
		public int inputGroup = 0;
		
		/// <summary>
		/// Used internaly by the input manager.
		/// </summary>
		[UnityEngine.HideInInspector]
		public bool toRemove = false;
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start () {
			// Registration happens in Start, so a listener never started is never added to the
			// manager.
			Game.InputManager.instance.AddInputListener(this);
			// Each change sets the manager's flag so it can rebuild its view of listeners.
			Game.InputManager.inputListenerChanged = true;
		}
		
		/// <summary>
		/// Raises the enable event.
		/// </summary>
		protected virtual void OnEnable() {
			Game.InputManager.inputListenerChanged = true;
		}
		
		/// <summary>
		/// Raises the disable event.
		/// </summary>
		protected virtual void OnDisable() {
			Game.InputManager.inputListenerChanged = true;
		}
		
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		protected virtual void OnDestroy() {
			// Flags the listener for removal instead of removing it directly, leaving the manager
			// to drop it.
			toRemove = true;
			Game.InputManager.inputListenerChanged = true;
		}
		
		/// <summary>
		/// Determines if the input can be received.
		/// </summary>
		/// <returns><c>true</c> if this instance can receive input; otherwise, <c>false</c>.</returns>
		public virtual bool CanReceiveInput() {
			// Ignores groups; ShouldReactToInput adds the group check.
			return inputEnabled && gameObject.activeInHierarchy && enabled;
		}
		
		/// <summary>
		/// Determines whether this instance should react to input.
		/// </summary>
		/// <returns><c>true</c> if this instance should react to input; otherwise, <c>false</c>.</returns>
		public virtual bool ShouldReactToInput() {
			// Group 0 always reacts; any other group reacts only when it matches the manager's top
			// group.
			return inputEnabled && gameObject.activeInHierarchy && enabled && (inputGroup == 0 || inputGroup == Game.InputManager.instance.topGroup);
		}
	}
}
