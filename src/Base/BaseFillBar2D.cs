namespace Base
{
	/// <summary>
	/// Base fill bar 2D.
	/// </summary>
	public class BaseFillBar2D : BaseMonoBehaviour2D {
		
		/// <summary>
		/// The object the fill bar is following. By default the fill bar will move to this object position.
		/// </summary>
		protected UnityEngine.GameObject follow;
		
		/// <summary>
		/// Offset from the followed object.
		/// </summary>
		protected UnityEngine.Vector3 followOffset;
		
		/// <summary>
		/// The parent.
		/// </summary>
		protected UnityEngine.GameObject parent;
		
		/// <summary>
		/// The percent.
		/// </summary>
		protected float _percent = 1f;
	
		/// <summary>
		/// Gets or sets the percent.
		/// </summary>
		/// <value>The percent.</value>
		public float percent {
			get {
				return _percent;
			}
			set {
				_percent = value;
				UpdatePercent();
			}
		}
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected virtual void Awake() {
			// The bar's own object must sit under a parent; that parent is what moves, shows,
			// hides and gets destroyed, while this object only scales.
			parent = gameObject.transform.parent.gameObject;
		}
		
		/// <summary>
		/// Updates the percent.
		/// </summary>
		protected virtual void UpdatePercent() {
			// Out-of-range values are stored clamped, so setting 1.5 reads back as 1 and -0.2 as
			// 0.
			_percent = UnityEngine.Mathf.Clamp(_percent, 0f, 1f);
			// Only X scales, so the bar shrinks toward its pivot; with a centred pivot 0.5 leaves
			// half a bar centred on the parent.
			transform.localScale = new UnityEngine.Vector3(_percent, 1f, 1f);
		}
		
		/// <summary>
		/// Updates the position.
		/// </summary>
		protected virtual void UpdatePosition() {
			if (follow != null) {
				// The parent is moved rather than this object, keeping the bar's scale independent
				// of its position.
				parent.transform.position = follow.transform.position + followOffset;
			}
		}
		
		/// <summary>
		/// Sets the parent.
		/// </summary>
		/// <param name="g">The new parent game object.</param>
		public virtual void SetParent(UnityEngine.GameObject g) {
			// Reparents the bar's parent, not the bar, so the whole bar moves into the new
			// hierarchy together.
			parent.transform.parent = g.transform;
		}
		
		/// <summary>
		/// Follows the object.
		/// </summary>
		/// <param name="g">The game object to follow.</param>
		/// <param name="offset">Offset.</param>
		public virtual void FollowObject(UnityEngine.GameObject g, UnityEngine.Vector2 offset) {
			follow = g;
			followOffset = offset;
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		protected virtual void Update() {
			UpdatePosition();
		}
		
		/// <summary>
		/// Show the whole fill bar.
		/// </summary>
		/// <param name="s">Whether to show the fill bar.</param>
		public virtual void Show(bool s) {
			parent.SetActive(s);
			// Snaps to the followed object at once so a freshly shown bar does not appear for one
			// frame at its old position.
			if (s) {
				UpdatePosition();
			}
		}
		
		/// <summary>
		/// Delete this instance.
		/// </summary>
		public virtual void Delete() {
			Destroy(parent);
		}
	}
}
