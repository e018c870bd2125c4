/*
 * Plays one timed 2D effect at a time on its object, as the 3D version does, but with a single
 * spin around z and with position and scale kept in x and y. StartEffect stops any running effect,
 * snapshots the z angle, position, scale and alpha, and sets the countdown; Update steps the
 * effect with scaled or unscaled frame time and, when it completes, calls Stop, which restores the
 * snapshot, and then the optional callback. A count of zero makes flash, pulse, spin and shake
 * endless; the fades ignore the count.
 */
using Base;

namespace Base {
	/// <summary>
	/// Base simple effects 2D.
	/// </summary>
	public class BaseSimpleEffects2D : BaseMonoBehaviour2D {
		public bool useScaledTime = true;
		public bool autoStart = false;
		
		public enum EffectType {
			fadeout,
			fadein,
			flash,
			pulse,
			spin,
			shake
		}
		
		public EffectType autoStartEffect;
		public int autoStartCount = 1;
		public float autoStartTime = 1f;
		
		protected float originalAngle = 0f;
		protected UnityEngine.Vector2 originalPos = UnityEngine.Vector2.zero;
		protected UnityEngine.Vector2 originalScale = UnityEngine.Vector2.one;
		protected float originalAlpha = 1f;
		
		protected int count;
		protected bool infinite;
		protected bool first;
		protected float remainingTime;
		protected float time;
		protected System.Action endFunc;
		
		protected bool onEffect;
		protected EffectType effectType;
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start () {
			if (autoStart) {
				StartEffect(autoStartEffect, autoStartCount, autoStartTime);
			}
		}
		
		/// <summary>
		/// Starts the effect.
		/// </summary>
		/// <returns>The effect.</returns>
		/// <param name="g">The game object.</param>
		/// <param name="type">Type.</param>
		/// <param name="count">Count.</param>
		/// <param name="time">Time.</param>
		public static BaseSimpleEffects2D StartEffect(UnityEngine.GameObject g, EffectType type, int count, float time, System.Action endFunction = null) {
			// Adds the component only when it is missing, so calling again replaces the running
			// effect on the same component.
			BaseSimpleEffects2D se = g.GetComponent<BaseSimpleEffects2D>();
			if (se == null) {
				se = g.AddComponent<BaseSimpleEffects2D>();
			}
			se.StartEffect(type, count, time, endFunction);
			return se;
		}
		
		/// <summary>
		/// Starts the effect.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="count">Count.</param>
		/// <param name="time">Time.</param>
		public virtual void StartEffect(EffectType type, int count, float time, System.Action endFunction = null) {
			// Restoring the old snapshot first keeps the new snapshot from capturing a
			// half-finished effect.
			Stop();
			SaveOriginal();
			effectType = type;
			this.count = count;
			this.time = time;
			infinite = count == 0;
			first = true;
			endFunc = endFunction;
			switch (effectType) {
			case EffectType.fadein:
				remainingTime = time;
				// The saved alpha is the fade-in target; starting from full transparency, the
				// target becomes 1 instead.
				if (GetColorAlpha() <= 0f) {
					originalAlpha = 1f;
				}
				ChangeColorAlpha(0f);
				break;
			case EffectType.fadeout:
				remainingTime = time;
				break;
			case EffectType.flash:
				remainingTime = time / 2f;
				break;
			case EffectType.pulse:
				remainingTime = time / 2f;
				break;
			case EffectType.shake:
				// Total shake time is count times time, for example 3 * 0.2 = 0.6 seconds; count 0
				// gives 0 and relies on the endless flag.
				remainingTime = time * count;
				break;
			case EffectType.spin:
				remainingTime = time;
				break;
			}
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		protected virtual void Update () {
			if (onEffect) {
				remainingTime -= useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime;
				switch (effectType) {
				case EffectType.fadein:
					if (remainingTime > 0f) {
						ChangeColorAlpha(GetColorAlpha() + (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * (originalAlpha / time));
					} else {
						Stop();
						if (endFunc != null) {
							endFunc();
						}
					}
					break;
				case EffectType.fadeout:
					if (remainingTime > 0f) {
						ChangeColorAlpha(GetColorAlpha() - (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * (originalAlpha / time));
					} else {
						// With the saved alpha zeroed, Stop leaves the object invisible after a
						// fade-out.
						originalAlpha = 0f;
						Stop();
						if (endFunc != null) {
							endFunc();
						}
					}
					break;
				case EffectType.flash:
					if (remainingTime <= 0f) {
						if (first) {
							ChangeColorAlpha(originalAlpha / 2f);
						} else {
							ChangeColorAlpha(originalAlpha);
							// A count is used up only after the return half, when the alpha is
							// back at the saved value.
							count--;
						}
						if (count > 0 || infinite) {
							first = !first;
							remainingTime = time / 2f;
						} else {
							Stop();
							if (endFunc != null) {
								endFunc();
							}
						}
					} else {
						float colorIncrement = (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * (originalAlpha / 2f / (time / 2f));
						ChangeColorAlpha(GetColorAlpha() + (first ? -colorIncrement : colorIncrement));
					}
					break;
				case EffectType.pulse:
					if (remainingTime <= 0f) {
						if (first) {
							// Setting 9/8 or the saved scale at the end of each half keeps
							// per-frame steps from drifting; a scale of 1 and a time of 1 grow by
							// 0.25 per second over 0.5 seconds, reaching 1.125.
							ChangeScaleXY(originalScale * 9f / 8f);
						} else {
							ChangeScaleXY(originalScale);
							count--;
						}
						if (count > 0 || infinite) {
							first = !first;
							remainingTime = time / 2f;
						} else {
							Stop();
							if (endFunc != null) {
								endFunc();
							}
						}
					} else {
						UnityEngine.Vector2 scaleIncrement = (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * (originalScale / 8f / (time / 2f));
						ChangeScaleXY(first ? scaleIncrement : -scaleIncrement, true);
					}
					break;
				case EffectType.shake:
					if (remainingTime > 0 || infinite) {
						// The jitter is one random value in [-0.01, 0.01), added to both x and y
						// of the saved position.
						ChangePosXY(originalPos + UnityEngine.Vector2.one * (UnityEngine.Random.value * 0.02f - 0.01f));
					} else {
						Stop();
						if (endFunc != null) {
							endFunc();
						}
					}
					break;
				case EffectType.spin:
					if (remainingTime <= 0f) {
						// Each turn ends set back to the saved z angle.
						ChangeRotZ(originalAngle);
						count--;
						if (count > 0 || infinite) {
							remainingTime = time;
						} else {
							Stop();
							if (endFunc != null) {
								endFunc();
							}
						}
					} else {
						// Unlike the 3D spin, this adds 360 / time degrees per second to the
						// current angle; a time of 2 gives 180 degrees a second.
						ChangeRotZ(transform.localEulerAngles.z + (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * 360f / time);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Saves the original.
		/// </summary>
		protected virtual void SaveOriginal() {
			originalAngle = transform.localEulerAngles.z;
			// Unity's conversion from Vector3 to Vector2 keeps only x and y, so the z position is
			// not saved.
			originalPos = 1f * transform.position;
			originalScale = 1f * transform.localScale;
			originalAlpha = GetColorAlpha();
			onEffect = true;
		}
		
		/// <summary>
		/// Restores the original.
		/// </summary>
		protected virtual void RestoreOriginal() {
			// Restoring the rotation sets x and y to zero, since only the z angle was saved.
			transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, originalAngle);
			ChangePosXY(originalPos);
			ChangeScaleXY(originalScale);
			ChangeColorAlpha(originalAlpha);
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		public virtual void Stop() {
			if (onEffect) {
				RestoreOriginal();
				onEffect = false;
			}
		}
	}
}
