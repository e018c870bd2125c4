using System.Collections;
using System.Collections.Generic;

namespace Base {
	/// <summary>
	/// Base quick methods only for 3D.
	/// </summary>
	public class BaseQuick {
		/// <summary>
		/// Wait for real time.
		/// </summary>
		/// <returns>The enumerator, which provides an enumerator to wait for.</returns>
		/// <param name="delay">Delay.</param>
		public static IEnumerator WaitForRealTime(float delay) { 
			while (true) { 
				// Uses real time so the wait ends on schedule even when the time scale is zero.
				float pauseEndTime = UnityEngine.Time.realtimeSinceStartup + delay;
				while (UnityEngine.Time.realtimeSinceStartup < pauseEndTime) {
					yield return 0; 
				}
				break; 
			} 
		}
		
		/// <summary>
		/// Converts seconds to a clock string.
		/// </summary>
		/// <returns>The clock string.</returns>
		/// <param name="time">Time.</param>
		public static string SecondsToTimeString(float time, bool showZeroDays = false, bool showZeroHours = false, bool showZeroMinutes = false, bool showMilliSeconds = false) {
			string s = string.Empty;
			// Works on the absolute value and prefixes "-" later, so -75 becomes "-01:15".
			float intTime = UnityEngine.Mathf.Abs(time);
			int days = UnityEngine.Mathf.FloorToInt(intTime / (60f * 60f * 24f));
			int hours = UnityEngine.Mathf.FloorToInt((intTime - (days * (60f * 60f * 24f))) / (60f * 60f));
			int minutes = UnityEngine.Mathf.FloorToInt((intTime - (days * (60f * 60f * 24f)) - (hours * (60f * 60f))) / 60f);
			int seconds = UnityEngine.Mathf.FloorToInt(intTime - (days * (60f * 60f * 24f)) - (hours * (60f * 60f)) - (minutes * 60f));
			// Milliseconds come from the fractional part: 1.2345 gives 234.
			int milliseconds = UnityEngine.Mathf.FloorToInt((intTime - UnityEngine.Mathf.FloorToInt(intTime)) * 1000f);
			s = time < 0 ? "-" : string.Empty;
			// Each larger unit is shown when it or any larger unit is non-zero, or when asked;
			// 3725 seconds gives "01:02:05".
			if (days > 0 || showZeroDays) {
				s += days.ToString().PadLeft(2, '0') + ":";
			}
			if (days > 0 || showZeroDays || hours > 0 || showZeroHours) {
				s += hours.ToString().PadLeft(2, '0') + ":";
			}
			if (days > 0 || showZeroDays || hours > 0 || showZeroHours || minutes > 0 || showZeroMinutes) {
				s += minutes.ToString().PadLeft(2, '0') + ":";
			}
			// Seconds always appear, padded to two digits; days over 99 print in full.
			s += seconds.ToString().PadLeft(2, '0');
			if (showMilliSeconds) {
				s += "." + milliseconds.ToString().PadLeft(3, '0');
			}
			return s;
		}
		
		/// <summary>
		/// Shows the transition in all the TransitionUI found in the scene.
		/// </summary>
		/// <returns>The longest transition in time.</returns>
		public static float ShowAllWithTransition(UnityEngine.GameObject parent = null) {
			float totalAnimationTime = 0f;
			float animationTime = 0f;
			// Scans every active object in the scene, so cost grows with scene size.
			UnityEngine.GameObject[] gos = UnityEngine.Object.FindObjectsOfType<UnityEngine.GameObject>();
			foreach (UnityEngine.GameObject g in gos) {
				// IsChildOf also matches the parent itself, so it is included.
				if (parent == null || g.transform.IsChildOf(parent.transform)) {
					animationTime = g.AddWithTransition();
					// Returns the longest time so callers can wait until every transition has
					// ended.
					totalAnimationTime = UnityEngine.Mathf.Max(totalAnimationTime, animationTime);
				}
			}
			return totalAnimationTime;
		}
		
		/// <summary>
		/// Removes all the TransitionUI found in the scene.
		/// </summary>
		/// <returns>The longest transition out time.</returns>
		public static float RemoveAllWithTransition(UnityEngine.GameObject parent = null, bool destroy = false) {
			float totalAnimationTime = 0f;
			float animationTime = 0f;
			UnityEngine.GameObject[] gos = UnityEngine.Object.FindObjectsOfType<UnityEngine.GameObject>();
			foreach (UnityEngine.GameObject g in gos) {
				// IsChildOf also matches the parent itself, so it is included.
				if (parent == null || g.transform.IsChildOf(parent.transform)) {
					animationTime = g.RemoveWithTransition(destroy);
					totalAnimationTime = UnityEngine.Mathf.Max(totalAnimationTime, animationTime);
				}
			}
			return totalAnimationTime;
		}
	}
}
