/*
 * Animates a UI panel into or out of view by fading its CanvasGroup alpha and, depending on the
 * chosen type, also sliding it from or to beyond a screen edge, scaling it from or to zero, or
 * spinning it a full turn. A start call saves the panel's current pose, sets per-second rates for
 * alpha, scale, angle and position, and loads a countdown equal to the wait plus the duration.
 * Update applies those rates each frame once the countdown falls within the duration. When the
 * countdown ends, the saved pose is reapplied exactly, so drift from the per-frame steps does not
 * stay. Starting one direction cancels the other, and the static helpers add the component when it
 * is missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    public class BaseTransitionUI : BaseMonoBehaviour
    {
        /// <summary>
        /// Fade changes only the alpha; every other type adds a movement to that fade. Left starts
        /// past the camera's pixel width and moves left to the saved spot, and right does the
        /// reverse. Up starts below zero and rises, and down starts above the pixel height and
        /// falls.
        /// </summary>
        public enum TransitionUIInType
        {
            fade,
            left,
            right,
            down,
            up,
            grow,
            rotate
        }

        /// <summary>
        /// Left ends at minus the width minus 10 on x, right beyond the pixel width, up beyond the
        /// pixel height and down below zero. Shrink takes x and y scale to zero, and rotate turns
        /// back one full turn.
        /// </summary>
        public enum TransitionUIOutType
        {
            fade,
            left,
            right,
            down,
            up,
            shrink,
            rotate
        }

        /// <summary>
        /// Selects Time.deltaTime or Time.unscaledDeltaTime for the countdown and every step, so
        /// with this false a panel still animates while the time scale is zero.
        /// </summary>
        public bool useScaledTime = true;

        public bool transitionInAutoStart = false;
        public bool transitionInAvailable = false;
        /// <summary>
        /// The wait is added to the countdown. During it, an in transition already shows its hidden
        /// start pose, and an out transition leaves the panel as it is.
        /// </summary>
        public float transitionInWait = 0f;
        public float transitionInTime = 0.5f;
        public TransitionUIInType transitionInType = TransitionUIInType.grow;
        [HideInInspector]
        public bool onTransitionIn = false;

        /// <summary>
        /// When both auto-start flags are set, Start runs only the in transition, and its end then
        /// starts this one, so the panel shows, stays for transitionOutWait and hides.
        /// </summary>
        public bool transitionOutAutoStart = false;
        public bool transitionOutAvailable = false;
        public float transitionOutWait = 0f;
        public float transitionOutTime = 0.5f;
        public bool transitionOutDestroy = false;
        public TransitionUIOutType transitionOutType = TransitionUIOutType.shrink;
        [HideInInspector]
        public bool onTransitionOut = false;

        /// <summary>
        /// Pose written by SaveOriginal and reapplied by RestoreOriginal: the x and y of position
        /// and scale, the z angle, and the alpha.
        /// </summary>
        protected Vector2 originalPos = Vector2.zero;
        protected Vector2 originalScale = Vector2.one;
        protected float originalAngle = 0f;
        protected float originalAlpha = 1f;
        /// <summary>
        /// Per-second rates; a rate stays zero for any property the chosen type does not animate.
        /// </summary>
        protected float angle = 0f;
        /// <summary>
        /// These are used only to derive move as end minus start over the duration, and each slide
        /// type sets just the axis it moves.
        /// </summary>
        protected Vector2 startPos = Vector2.zero;
        protected Vector2 endPos = Vector2.zero;
        protected Vector2 move = Vector2.zero;
        protected Vector2 scale = Vector2.zero;
        /// <summary>
        /// Seconds left in the wait plus the duration. Steps run only once this is no more than the
        /// duration.
        /// </summary>
        protected float time;
        protected float alpha;

        protected CanvasGroup canvasGroup;
        protected RectTransform rectTransform;

        /// <summary>
        /// Every start call runs this, because a start can come before Start runs or from a static
        /// helper on a freshly added component.
        /// </summary>
        protected void Init()
        {
            rectTransform = GetComponent<RectTransform>();

            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = this.gameObject.AddComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// Gets or adds the component, then sets the parameters and starts only when no in
        /// transition is running. A call during one changes nothing and returns the running
        /// component.
        /// </summary>
        public static BaseTransitionUI StartTransitionIn(GameObject g, TransitionUIInType type, float wait, float time)
        {
            BaseTransitionUI bt = g.GetComponent<BaseTransitionUI>();

            if (bt == null)
            {
                bt = g.AddComponent<BaseTransitionUI>();
            }

            if (bt.onTransitionIn == false)
            {
                bt.transitionInTime = time;
                bt.transitionInType = type;
                bt.transitionInWait = wait;
                bt.StartTransitionIn();
            }

            return bt;
        }

        public static BaseTransitionUI StartTransitionOut(GameObject g, TransitionUIOutType type, float wait, float time, bool destroy)
        {
            BaseTransitionUI bt = g.GetComponent<BaseTransitionUI>();

            if (bt == null)
            {
                bt = g.AddComponent<BaseTransitionUI>();
            }

            if (bt.onTransitionOut == false)
            {
                bt.transitionOutTime = time;
                bt.transitionOutType = type;
                bt.transitionOutWait = wait;
                bt.transitionOutDestroy = destroy;
                bt.StartTransitionOut();
            }

            return bt;
        }

        /// <summary>
        /// The flags are checked because a static helper may have started a transition before Start
        /// runs, and an auto start would otherwise replace it.
        /// </summary>
        protected virtual void Start()
        {
            if (onTransitionIn == false && onTransitionOut == false)
            {
                if (transitionInAutoStart)
                {
                    StartTransitionIn();
                }
                else if (transitionOutAutoStart)
                {
                    StartTransitionOut();
                }
            }
                
        }

        /// <summary>
        /// Out is checked first, but each start call clears the other flag, so only one of them
        /// runs at a time.
        /// </summary>
        protected virtual void Update()
        {
            if (onTransitionOut)
            {
                UpdateTransitionOut();
            }
            else if (onTransitionIn)
            {
                UpdateTransitionIn();
            }
        }

        public virtual void StartTransitionIn()
        {
            if (onTransitionIn == false)
            {
                Init();

                gameObject.SetActive(true);
                canvasGroup.interactable = false;
                transitionInAutoStart = false;
                onTransitionIn = true;
                // An out transition still running ends on the pose it saved first, which this in
                // transition then heads for.
                if (onTransitionOut)
                {
                    RestoreOriginal();
                }
                onTransitionOut = false;
                // Rates are cleared so that a value left from an earlier transition of another
                // type does not add to this one.
                startPos = Vector2.zero;
                endPos = Vector2.zero;
                scale = Vector2.zero;
                angle = 0;
                alpha = 0;
                time = transitionInTime + transitionInWait;

                SaveOriginal();

                // The group alpha is read here, after SaveOriginal has stored it, so a value of
                // zero or less forces the target alpha to full and the panel still fades in.
                if (canvasGroup.alpha <= 0f)
                {
                    originalAlpha = 1f;
                }

                // Example: full alpha over 0.5 seconds gives 2 per second, so alpha climbs from 0
                // back to 1 over the duration.
                alpha = originalAlpha / transitionInTime;

                canvasGroup.alpha = 0f;

                switch (transitionInType)
                {
                    case TransitionUIInType.left:
                        // The saved spot becomes the end point; the panel jumps to the start at
                        // once and travels back over the duration.
                        endPos.x = rectTransform.position.x;
                        rectTransform.position = new Vector3(Camera.main.pixelWidth + rectTransform.rect.width + 10f, rectTransform.position.y, rectTransform.position.z);
                        startPos.x = rectTransform.position.x;
                        break;
                    case TransitionUIInType.right:
                        endPos.x = rectTransform.position.x;
                        rectTransform.position = new Vector3(-10f - rectTransform.rect.width, rectTransform.position.y, rectTransform.position.z);
                        startPos.x = rectTransform.position.x;
                        break;
                    case TransitionUIInType.up:
                        endPos.y = rectTransform.position.y;
                        rectTransform.position = new Vector3(rectTransform.position.x, -10f - rectTransform.rect.height, rectTransform.position.z);
                        startPos.y = rectTransform.position.y;
                        break;
                    case TransitionUIInType.down:
                        endPos.y = rectTransform.position.y;
                        rectTransform.position = new Vector3(rectTransform.position.x, Camera.main.pixelHeight + rectTransform.rect.height + 10f, rectTransform.position.z);
                        startPos.y = rectTransform.position.y;
                        break;
                    case TransitionUIInType.grow:
                        // Example: a scale of 1 over 0.5 seconds grows at 2 per second from the
                        // zero scale set next, and z is left as it was.
                        scale = (rectTransform.localScale) / transitionInTime;
                        rectTransform.localScale = new Vector3(0f, 0f, rectTransform.localScale.z);
                        break;
                    case TransitionUIInType.rotate:
                        angle = 360f / transitionInTime;
                        // Subtracting 360 degrees leaves the orientation unchanged, so the panel
                        // spins one full turn and ends where it began.
                        rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, rectTransform.localEulerAngles.z - 360f);
                        break;
                }

                // For types that do not slide, both points stay zero, so move is zero.
                move = (endPos - startPos) / transitionInTime;

            }
        }

        protected virtual void UpdateTransitionIn()
        {
            time -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

            // Reapplying the saved pose puts the panel exactly at its target, whatever the sum of
            // the frame steps reached, and covers the last partial frame, which is never stepped.
            if (time <= 0f)
            {
                canvasGroup.interactable = true;

                // END TRANSITION

                RestoreOriginal();

                onTransitionIn = false;

                // This chains the out transition after the in transition, for a panel that appears
                // and then hides by itself.
                if (transitionOutAutoStart)
                {
                    StartTransitionOut();
                }


            }
            else if (time <= transitionInTime)
            {
                canvasGroup.alpha += alpha * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                rectTransform.localScale = new Vector3(rectTransform.localScale.x + (scale.x * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)), rectTransform.localScale.y + (scale.y * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)), rectTransform.localScale.z);
                rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, rectTransform.localEulerAngles.z + (angle * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)));
                rectTransform.position = new Vector3(rectTransform.position.x + (move.x * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)), rectTransform.position.y + (move.y * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)), rectTransform.position.z);
            }
        }

        public virtual void StartTransitionOut()
        {
            // On an inactive object the call does nothing and the flag stays false, so a later
            // call can still start it.
            if (onTransitionOut == false && gameObject.activeSelf)
            {
                transitionOutAutoStart = false;

                Init();

                canvasGroup.interactable = false;
                onTransitionOut = true;
                // An in transition still running ends on the pose it saved first, so that pose is
                // the one saved below.
                if (onTransitionIn)
                {
                    RestoreOriginal();
                }
                onTransitionIn = false;
                startPos = Vector2.zero;
                endPos = Vector2.zero;
                scale = Vector2.zero;
                angle = 0;
                alpha = 0;
                time = transitionOutTime + transitionOutWait;

                SaveOriginal();

                // The fade runs from the current alpha down to zero; for example, 0.8 over 0.5
                // seconds falls at 1.6 per second.
                alpha = -canvasGroup.alpha / transitionOutTime;

                switch (transitionOutType)
                {
                    case TransitionUIOutType.left:
                        startPos.x = rectTransform.position.x;
                        endPos.x = -10f - rectTransform.rect.width;
                        break;
                    case TransitionUIOutType.right:
                        startPos.x = rectTransform.position.x;
                        endPos.x = Camera.main.pixelWidth + rectTransform.rect.width + 10f;
                        break;
                    case TransitionUIOutType.up:
                        startPos.y = rectTransform.position.y;
                        endPos.y = Camera.main.pixelHeight + rectTransform.rect.height + 10f;
                        break;
                    case TransitionUIOutType.down:
                        startPos.y = rectTransform.position.y;
                        endPos.y = -10f - rectTransform.rect.height;
                        break;
                    case TransitionUIOutType.shrink:
                        scale.x = -rectTransform.localScale.x / transitionOutTime;
                        scale.y = -rectTransform.localScale.y / transitionOutTime;
                        break;
                    case TransitionUIOutType.rotate:
                        angle = -360f / transitionOutTime;
                        break;
                }

                // Example: x 400 moving to -110 for a panel 100 wide over 0.5 seconds gives -1020
                // per second.
                move = (endPos - startPos) / transitionOutTime;
            }
        }

        protected virtual void UpdateTransitionOut()
        {
            time -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

            // The object is deactivated first and then given back its saved pose and alpha, so it
            // is hidden but ready to show in its normal state next time.
            if (time <= 0f)
            {
                gameObject.SetActive(false);
                RestoreOriginal();
                canvasGroup.interactable = false;
                onTransitionOut = false;
                if (transitionOutDestroy)
                {
                    // Destroy removes the GameObject at the end of the frame, after the restore
                    // above.
                    Destroy(gameObject);
                }
            }
            else if (time <= transitionOutTime)
            {
                canvasGroup.alpha += alpha * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                rectTransform.localScale = new Vector3(rectTransform.localScale.x + scale.x * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), rectTransform.localScale.y + scale.y * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), rectTransform.localScale.z);
                rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, rectTransform.localEulerAngles.z + angle * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
                rectTransform.position = new Vector3(rectTransform.position.x + move.x * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), rectTransform.position.y + move.y * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), rectTransform.position.z);
            }
        }

        /// <summary>
        /// Rotation about x and y and the z scale are not saved, so RestoreOriginal leaves them as
        /// they are.
        /// </summary>
        protected virtual void SaveOriginal()
        {
            originalAngle = rectTransform.localEulerAngles.z;
            originalPos = rectTransform.position;
            originalScale = rectTransform.localScale;
            originalAlpha = canvasGroup.alpha;
        }

        protected virtual void RestoreOriginal()
        {
            canvasGroup.alpha = originalAlpha;
            rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
            rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
            rectTransform.position = originalPos;
        }
    }
}
