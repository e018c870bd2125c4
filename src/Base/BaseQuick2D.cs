namespace Base {
	/// <summary>
	/// Base quick methods only for 2D.
	/// </summary>
	public class BaseQuick2D {		
		/// <summary>
		/// Gets the size of the camera world.
		/// </summary>
		/// <returns>The camera world size.</returns>
		public static UnityEngine.Vector2 GetCameraWorldSize() {
			// Only valid for an orthographic main camera: height is twice orthographicSize and
			// width scales by aspect; size 5 at 16:9 gives about 17.8 by 10.
			return new UnityEngine.Vector2(UnityEngine.Camera.main.orthographicSize * UnityEngine.Camera.main.aspect * 2f, UnityEngine.Camera.main.orthographicSize * 2f);
		}
		
		/// <summary>
		/// Gets the half size of the camera world.
		/// </summary>
		/// <returns>The camera world half size.</returns>
		public static UnityEngine.Vector2 GetCameraWorldHalfSize() {
			return new UnityEngine.Vector2(UnityEngine.Camera.main.orthographicSize * UnityEngine.Camera.main.aspect, UnityEngine.Camera.main.orthographicSize);
		}
		
		/// <summary>
		/// Gets the camera world left.
		/// </summary>
		/// <returns>The camera world left.</returns>
		public static float GetCameraWorldLeft() {
			// Edges are the camera centre plus or minus the half size, ignoring any camera
			// rotation.
			return UnityEngine.Camera.main.transform.position.x - GetCameraWorldHalfSize().x;
		}
		
		/// <summary>
		/// Gets the camera world right.
		/// </summary>
		/// <returns>The camera world right.</returns>
		public static float GetCameraWorldRight() {
			return UnityEngine.Camera.main.transform.position.x + GetCameraWorldHalfSize().x;
		}
		
		/// <summary>
		/// Gets the camera world bottom.
		/// </summary>
		/// <returns>The camera world bottom.</returns>
		public static float GetCameralWorldBottom() {
			return UnityEngine.Camera.main.transform.position.y - GetCameraWorldHalfSize().y;
		}
		
		/// <summary>
		/// Gets the camera world top.
		/// </summary>
		/// <returns>The camera world top.</returns>
		public static float GetCameraWorldTop() {
			return UnityEngine.Camera.main.transform.position.y + GetCameraWorldHalfSize().y;
		}
	}
}
