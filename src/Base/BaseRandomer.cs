namespace Base {
	/// <summary>
	/// Base randomizer.
	/// </summary>
	public class BaseRandomer {
		
		/// <summary>
		/// The divs.
		/// </summary>
		protected int divs = 4;
		
		/// <summary>
		/// The used.
		/// </summary>
		protected bool[] used;
		
		/// <summary>
		/// The current count, for ordered division.
		/// </summary>
		protected int currentCount;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Base.BaseRandomer"/> class.
		/// </summary>
		/// <param name="divisions">Divisions.</param>
		public BaseRandomer(int divisions) {
			divs = divisions;
			// Divisions are numbered 0 to divs - 1.
			used = new bool[divs];
		}
		
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public virtual void Reset() {
			// Subtracting 0.001 keeps the result below divs even when Random.value returns exactly
			// 1.
			currentCount = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * (divs - 0.001f));
			// Set all used false
			for (int i = 0; i < divs; i++) {
				used[i] = false;
			}
		}
		
		/// <summary>
		/// Gets the random division.
		/// </summary>
		/// <returns>The random division.</returns>
		public virtual int GetRandomDivision() {
			// Once every division has been handed out, all are freed, so each full round returns
			// every division exactly once.
			if (AllUsed()) {
				Reset();
			}
			while (true) {
				// Retries until an unused slot is hit, so the last picks of a round may take
				// several tries.
				int d = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * (divs - 0.001f));
				if (!used[d]) {
					used[d] = true;
					return d;
				}
			}
		}
		
		/// <summary>
		/// Gets the ordered division.
		/// </summary>
		/// <returns>The ordered division.</returns>
		public virtual int GetOrderedDivision() {
			// Wraps from divs - 1 back to 0; with 4 divisions starting at 2 the order is 3, 0, 1,
			// 2.
			if (currentCount >= divs - 1) {
				currentCount = 0;
			} else {
				currentCount++;
			}
			return currentCount;
		}
		
		/// <summary>
		/// Determines whether all divisions are used.
		/// </summary>
		/// <returns><c>true</c>, if all divisions are used, <c>false</c> otherwise.</returns>
		private bool AllUsed() {
			for (int i = 0; i < divs; i++) {
				if (!used[i]) {
					return false;
				}
			}
			return true;
		}
	}
}
