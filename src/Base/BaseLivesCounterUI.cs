using System.Collections.Generic;

namespace Base {
	/// <summary>
	/// Base lives counter user interface.
	/// </summary>
	public class BaseLivesCounterUI : BaseMonoBehaviour {

		protected int _currentLives = 3;
		
		/// <summary>
		/// The active life.
		/// </summary>
		public UnityEngine.Sprite activeLife;
		
		/// <summary>
		/// The inactive life.
		/// </summary>
		public UnityEngine.Sprite inactiveLife;
		
		/// <summary>
		/// The life images.
		/// </summary>
		public List<UnityEngine.UI.Image> lifeImages;
		
		/// <summary>
		/// Gets or sets the current lives.
		/// </summary>
		/// <value>The current lives.</value>
		public int currentLives {
			get {
				return _currentLives;
			}
			set {
				_currentLives = value;
				UpdateLives();
			}
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start () {
			UpdateLives();
		}
		
		/// <summary>
		/// Updates the lives.
		/// </summary>
		protected virtual void UpdateLives() {
			// Images from index 0 up to currentLives get the active sprite; with 3 lives and 5
			// images, two show inactive. Lives above the image count just fill all images.
			for (int i = 0; i < lifeImages.Count; i++) {
				if (i < currentLives) {
					lifeImages[i].sprite = activeLife;
				} else {
					lifeImages[i].sprite = inactiveLife;
				}
			}
		}
	}
}
