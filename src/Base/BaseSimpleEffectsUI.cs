/*
 * Plays one of six timed effects on a UI element: fading its CanvasGroup alpha in or out, flashing
 * that alpha, pulsing its scale, spinning it about z, or shaking its position. StartEffect stops
 * any running effect, which puts back the pose saved when that effect began. It then saves the
 * current alpha, scale, angle and position and sets onEffect. Update advances the chosen effect
 * each frame while onEffect holds. Each effect finishes through Stop, which restores the saved
 * pose, and then calls the optional end callback; a count of zero makes flash, pulse, spin and
 * shake repeat until Stop is called.
 */
using UnityEngine;
using System;

namespace Base
{
    public class BaseSimpleEffectsUI : BaseMonoBehaviour
    {
        public enum EffectUIType
        {
            fadeout,
            fadein,
            flash,
            pulse,
            spin,
            shake
        }

        /// <summary>
        /// When false, effects advance by Time.unscaledDeltaTime, so they keep running while
        /// Time.timeScale is zero; when true they follow Time.deltaTime.
        /// </summary>
        public bool useScaledTime = false;

        public bool autoStart = false;
        public EffectUIType autoStartEffect = EffectUIType.fadeout;
        public int autoStartCount = 1;
        public float autoStartTime = 1;

        /// <summary>
        /// Rest pose captured by SaveOriginal and written back by RestoreOriginal; the effects also
        /// use originalAlpha and originalScale as the size of their motion.
        /// </summary>
        protected float originalAngle = 0;
        protected float originalAlpha = 0;

        protected Vector2 originalPos = Vector2.zero;
        protected Vector2 originalScale = Vector2.one;

        /// <summary>
        /// count is the number of cycles left, infinite is set when StartEffect receives zero, and
        /// first marks the first half of a flash or pulse cycle.
        /// </summary>
        protected int count;
        protected bool infinite;
        protected bool first;

        /// <summary>
        /// remainingTime counts down to the end of the current phase; time is the duration given to
        /// StartEffect, and the rates divide by it, so it must be positive.
        /// </summary>
        protected float remainingTime;
        protected float time;
        protected Action endFunc;
        protected bool onEffect;
        protected EffectUIType effectType;

        protected RectTransform rectTransform;
        protected CanvasGroup canvasGroup;

        protected void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        protected void Start()
        {
            if (autoStart)
            {
                StartEffect(autoStartEffect, autoStartCount, autoStartTime);
            }
        }

        //************* static ***********************************

        public static BaseSimpleEffectsUI StartEffect(GameObject g, EffectUIType type, int count, float time, Action endFunction = null)
        {
            // Reuses the component on g or adds one; AddComponent runs Awake at once on an active
            // object, so the cached references exist before StartEffect uses them.
            BaseSimpleEffectsUI effect = g.GetComponent<BaseSimpleEffectsUI>();
            if (effect == null)
            {
                effect = g.AddComponent<BaseSimpleEffectsUI>();
            }

            effect.StartEffect(type, count, time, endFunction);

            return effect;
        }

        public virtual void StartEffect(EffectUIType type, int count, float time, Action endFunction = null)
        {
            // Stop must come before SaveOriginal: it puts back the pose of an interrupted effect,
            // so the new effect saves the rest pose and not a half-faded or scaled one.
            Stop();
            SaveOriginal();

            effectType = type;
            this.count = count;
            this.time = time;
            infinite = (count == 0);
            first = true;
            endFunc = endFunction;

            switch (effectType)
            {
                // Fade-in rises from zero to the saved alpha; an element already at zero or below
                // targets full opacity, so an alpha of 0 gives a target of 1, reached after time
                // seconds.
                case EffectUIType.fadein:
                    remainingTime = this.time;
                    if (canvasGroup.alpha <= 0)
                    {
                        originalAlpha = 1;
                    }

                    canvasGroup.alpha = 0;
                    break;
                case EffectUIType.fadeout:
                    remainingTime = this.time;
                    break;
                // Flash and pulse split each cycle into two halves of time / 2, so time is the
                // length of one full cycle.
                case EffectUIType.flash:
                    remainingTime = this.time / 2;
                    break;
                case EffectUIType.pulse:
                    remainingTime = this.time / 2;
                    break;
                // Shake runs for time seconds per count, e.g. time 0.5 and count 4 shake for 2
                // seconds; with count 0 this is zero and the infinite flag keeps it going.
                case EffectUIType.shake:
                    remainingTime = this.time * count;
                    break;
                case EffectUIType.spin:
                    remainingTime = this.time;
                    break;
            }
        }

        protected virtual void Update()
        {
            if (onEffect)
            {
                remainingTime -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

                switch (effectType)
                {
                    case EffectUIType.fadein:
                        if (remainingTime > 0)
                        {
                            // Adds originalAlpha / time per second, so from zero it reaches
                            // originalAlpha after time seconds; Stop then writes originalAlpha
                            // exactly, removing per-frame rounding.
                            canvasGroup.alpha += (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time);
                        }
                        else
                        {
                            Stop();
                            if (endFunc != null)
                            {
                                endFunc();
                            }
                        }
                        break;
                    case EffectUIType.fadeout:
                        if (remainingTime > 0)
                        {
                            canvasGroup.alpha -= (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time);
                        }
                        else
                        {
                            // Zeroing the saved alpha before Stop makes RestoreOriginal leave the
                            // element fully transparent instead of putting the old alpha back.
                            originalAlpha = 0;
                            Stop();
                            if (endFunc != null)
                            {
                                endFunc();
                            }
                        }
                        break;
                    case EffectUIType.flash:
                        // At each half boundary the alpha is snapped: to half the saved alpha
                        // after the dimming half, and back to the full saved alpha after the
                        // brightening half, which also uses up one count.
                        if (remainingTime <= 0)
                        {
                            if (first)
                            {
                                canvasGroup.alpha = originalAlpha / 2;
                            }
                            else
                            {
                                canvasGroup.alpha = originalAlpha;
                                count--;
                            }
                            if (count > 0 || infinite)
                            {
                                first = !first;
                                remainingTime = time / 2;
                            }
                            else
                            {
                                Stop();
                                if (endFunc != null)
                                {
                                    endFunc();
                                }
                            }
                        }
                        else
                        {
                            // Moves half the saved alpha in time / 2 seconds, e.g. alpha 1 and
                            // time 1 give 1 per second, so the first half goes from 1 to 0.5 and
                            // the second half goes back to 1.
                            float move = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / 2 / (time / 2));
                            canvasGroup.alpha += (first ? -move : move);
                        }
                        break;
                    case EffectUIType.pulse:

                        if (remainingTime <= 0)
                        {
                            // The snap keeps the peak at exactly 9/8 of the saved x and y scale
                            // and the rest size exact, whatever drift the per-frame steps built
                            // up.
                            if (first)
                            {
                                rectTransform.localScale = new Vector3(originalScale.x * 9 / 8, originalScale.y * 9 / 8, rectTransform.localScale.z);
                            }
                            else
                            {
                                rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
                                count--;
                            }
                            if (count > 0 || infinite)
                            {
                                first = !first;
                                remainingTime = time / 2;
                            }
                            else
                            {
                                Stop();
                                if (endFunc != null)
                                {
                                    endFunc();
                                }
                            }
                        }
                        else
                        {
                            // Changes the scale by an eighth of the saved scale over time / 2,
                            // e.g. scale 1 and time 1 give 0.25 per second, reaching 1.125 after
                            // 0.5 s.
                            Vector2 move = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalScale / 8 / (time / 2));
                            rectTransform.localScale = new Vector3(rectTransform.localScale.x + (first ? move.x : -move.x), rectTransform.localScale.y + (first ? move.y : -move.y), rectTransform.localScale.z);
                        }
                        break;
                    case EffectUIType.shake:
                        // Each frame places the element at a fresh offset from -1 to 1 on x and y
                        // around the saved world position; Stop puts the position back.
                        if (remainingTime > 0 || infinite)
                        {
                            rectTransform.position = new Vector3(originalPos.x + UnityEngine.Random.value * 2 - 1, originalPos.y + UnityEngine.Random.value * 2 - 1, rectTransform.position.z);
                        }
                        else
                        {
                            Stop();
                            if (endFunc != null)
                            {
                                endFunc();
                            }
                        }
                        break;
                    case EffectUIType.spin:
                        // After each full turn the angle is set back to the saved one and one
                        // count is used; when infinite is set, count goes below zero but the spin
                        // continues.
                        if (remainingTime <= 0)
                        {
                            rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);

                            count--;
                            if (count > 0 || infinite)
                            {
                                remainingTime = time;
                            }
                            else
                            {
                                Stop();
                                if (endFunc != null)
                                {
                                    endFunc();
                                }
                            }
                        }
                        else
                        {
                            rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, transform.localEulerAngles.z + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 360 / time);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Position and scale are stored as Vector2, dropping z, and marking onEffect here is what
        /// lets Update run the effect.
        /// </summary>
        protected virtual void SaveOriginal()
        {
            originalAngle = rectTransform.localEulerAngles.z;
            originalPos = 1 * rectTransform.position;
            originalScale = 1 * rectTransform.localScale;
            originalAlpha = canvasGroup.alpha;
            onEffect = true;
        }

        /// <summary>
        /// Writes back every saved value whatever the effect type, so an alpha-only effect also
        /// resets scale, angle and position to their values at StartEffect.
        /// </summary>
        protected virtual void RestoreOriginal()
        {
            canvasGroup.alpha = originalAlpha;
            rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
            rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
            rectTransform.position = new Vector3(originalPos.x, originalPos.y, rectTransform.position.z);
        }

        /// <summary>
        /// Does nothing unless an effect is running, so repeated calls restore only once; endFunc
        /// is not called here.
        /// </summary>
        public virtual void Stop()
        {
            if (onEffect)
            {
                RestoreOriginal();
                onEffect = false;
            }
        }
    }
}
