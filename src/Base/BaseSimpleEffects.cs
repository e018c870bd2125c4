/*
 * Plays one timed effect at a time on its object: fading, flashing alpha, pulsing scale, spinning
 * on one axis, or shaking. StartEffect stops any running effect, snapshots rotation, position,
 * scale and alpha, and sets the countdown; Update then subtracts scaled or unscaled frame time,
 * steps the chosen effect, and when it ends calls Stop, which writes the snapshot back, and then
 * the optional callback. A count of zero makes flash, pulse, spin and shake repeat until Stop is
 * called; the fades ignore the count. With autoStart the inspector-set effect runs from Start.
 */
using Base;

namespace Base {
	/// <summary>
	/// Base simple effects.
	/// </summary>
	public class BaseSimpleEffects : BaseMonoBehaviour {
		public bool useScaledTime = true;
		public bool autoStart = false;
		
		public enum EffectType {
			fadeout,
			fadein,
			flash,
			pulse,
			spinX,
			spinY,
			spinZ,
			shake
		}
		
		public EffectType autoStartEffect;
		public int autoStartCount = 1;
		public float autoStartTime = 1f;
		
		protected UnityEngine.Vector3 originalAngle = UnityEngine.Vector3.zero;
		protected UnityEngine.Vector3 originalPos = UnityEngine.Vector3.zero;
		protected UnityEngine.Vector3 originalScale = UnityEngine.Vector3.one;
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
		public static BaseSimpleEffects StartEffect(UnityEngine.GameObject g, EffectType type, int count, float time, System.Action endFunction = null) {
			// Reuses the object's existing component, so a new effect replaces the running one
			// instead of stacking a second component.
			BaseSimpleEffects se = g.GetComponent<BaseSimpleEffects>();
			if (se == null) {
				se = g.AddComponent<BaseSimpleEffects>();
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
			// Stopping first restores the previous effect's snapshot, so the new snapshot holds
			// the resting state rather than a mid-effect rotation, scale or alpha.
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
				// The snapshot alpha is the fade-in target; an object that is already fully
				// transparent fades up to 1 instead, and the fade always starts from 0.
				if (GetColorAlpha() <= 0f) {
					originalAlpha = 1f;
				}
				ChangeColorAlpha(0f);
				break;
			case EffectType.fadeout:
				remainingTime = time;
				break;
			case EffectType.flash:
				// Flash and pulse split each cycle into two halves; a time of 1 gives 0.5 seconds
				// out and 0.5 seconds back.
				remainingTime = time / 2f;
				break;
			case EffectType.pulse:
				remainingTime = time / 2f;
				break;
			case EffectType.shake:
				// Shake runs for count times time in total; with count 0 this is 0, and only the
				// endless flag keeps it going.
				remainingTime = time * count;
				break;
			case EffectType.spinX:
				remainingTime = time;
				break;
			case EffectType.spinY:
				remainingTime = time;
				break;
			case EffectType.spinZ:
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
						// Adds the target alpha divided by time each second, so a target of 1 over
						// 2 seconds rises by 0.5 a second; Stop then sets the exact target.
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
						// Zeroing the saved alpha makes Stop's restore leave the object
						// transparent instead of snapping back to the starting alpha.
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
							// At the end of each half the alpha is set to its exact end value, so
							// per-frame steps do not drift; a count is spent only when a full
							// down-and-up cycle ends.
							ChangeColorAlpha(originalAlpha / 2f);
						} else {
							ChangeColorAlpha(originalAlpha);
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
						// Moves half the alpha over half the time: alpha 1 and time 1 change at 1
						// per second, which is 0.5 over each 0.5-second half.
						float colorIncrement = (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * (originalAlpha / 2f / (time / 2f));
						ChangeColorAlpha(GetColorAlpha() + (first ? -colorIncrement : colorIncrement));
					}
					break;
				case EffectType.pulse:
					if (remainingTime <= 0f) {
						if (first) {
							// Pulse grows to 9/8 of the saved scale and back; the per-frame step
							// adds one eighth of the scale over each half cycle.
							ChangeScale(originalScale * 9f / 8f);
						} else {
							ChangeScale(originalScale);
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
						UnityEngine.Vector3 scaleIncrement = (useScaledTime ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime) * (originalScale / 8f / (time / 2f));
						ChangeScale(first ? scaleIncrement : -scaleIncrement, true);
					}
					break;
				case EffectType.shake:
					if (remainingTime > 0 || infinite) {
						// Each frame offsets the saved position by one random value in [-0.01,
						// 0.01) on all three axes, so the jitter runs along the diagonal and never
						// drifts from the start.
						ChangePos(originalPos + UnityEngine.Vector3.one * (UnityEngine.Random.value * 0.02f - 0.01f));
					} else {
						Stop();
						if (endFunc != null) {
							endFunc();
						}
					}
					break;
				case EffectType.spinX:
					if (remainingTime <= 0f) {
						// Each finished turn is set back to the saved angle before the next one,
						// so frame errors do not build up.
						ChangeRot(originalAngle);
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
						// The angle is the original angle plus one full 360 degree turn per time.
						ChangeRot(originalAngle.x + (time - remainingTime) * 360f / time, originalAngle.y, originalAngle.z);
					}
					break;
				case EffectType.spinY:
					if (remainingTime <= 0f) {
						ChangeRot(originalAngle);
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
						// As with X, the angle comes from the elapsed time in the current turn:
						// time 2 with 1.5 left gives 0.5 * 360 / 2 = 90 degrees added to the saved
						// Y angle.
						ChangeRot(originalAngle.x, originalAngle.y + (time - remainingTime) * 360f / time, originalAngle.z);
					}
					break;
				case EffectType.spinZ:
					if (remainingTime <= 0f) {
						ChangeRot(originalAngle);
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
						ChangeRot(originalAngle.x, originalAngle.y, originalAngle.z + (time - remainingTime) * 360f / time);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Saves the original.
		/// </summary>
		protected virtual void SaveOriginal() {
			originalAngle = 1f * transform.localEulerAngles;
			originalPos = 1f * transform.position;
			originalScale = 1f * transform.localScale;
			// Setting onEffect here is what lets Update run the effect; Stop does nothing until a
			// snapshot has been taken.
			originalAlpha = GetColorAlpha();
			onEffect = true;
		}
		
		/// <summary>
		/// Restores the original.
		/// </summary>
		protected virtual void RestoreOriginal() {
			// Writes back all four saved values whatever the effect, so stopping a spin also
			// resets position, scale and alpha to the snapshot.
			ChangeRot(originalAngle);
			ChangePos(originalPos);
			ChangeScale(originalScale);
			ChangeColorAlpha(originalAlpha);
		}
		
		/// <summary>
		/// Stop this instance.
		/// </summary>
		public virtual void Stop() {
			if (onEffect) {
				RestoreOriginal();
				onEffect = false;
				// Stop never calls the callback itself; Update calls it after Stop when an effect
				// ends, so a stopped endless effect never calls it.
			}
		}
	}
}
