/*
 * Runs the same enter and exit transitions as BaseTransition for 2D objects, limited to a fade,
 * four slides, growing or shrinking in x and y, and a turn about z. Slides travel the camera world
 * width or height returned by BaseQuick2D.GetCameraWorldSize instead of a fixed distance. Unlike
 * the 3D class, every per-frame change here, rotation and alpha included, is applied as a step
 * from the current value. Only x and y of position and scale are saved and restored. The same
 * flags, wait countdown and cancel-on-start rules link the two start methods and the two update
 * methods.
 */
using UnityEngine;

namespace Base
{
    public class BaseTransition2D : BaseMonoBehaviour2D
    {
        public enum Transition2DInType
        {
            fade,
            left,
            right,
            down,
            up,
            grow,
            rotate,
        }

        public enum Transition2DOutType
        {
            fade,
            left,
            right,
            down,
            up,
            shrink,
            rotate
        }

        public bool transitionInAutoStart = false;
        public bool transitionInAvailable = false;
        public float transitionInWait = 0;
        public Transition2DInType transitionInType;

        [HideInInspector] public bool onTransitionIn;

        public bool transitionOutAutoStart = false;
        public bool transitionOutAvailable = false;
        public float transitionOutWait = 0;
        public bool transitionOutDestroy = false;
        public Transition2DOutType transitionOutType;

        [HideInInspector] public bool onTransitionOut;

        public bool useScaledTime = true;

        public float transitionInTime = 0.5f;
        public float transitionOutTime = 0.5f;

        /// <summary>
        /// originalAngle is the saved z angle alone; angle is the z turn rate in degrees per
        /// second.
        /// </summary>
        protected float originalAngle = 0;
        protected float angle = 0;
        protected float time;
        protected float alpha;

        /// <summary>
        /// Saved as Vector2, so z of position and scale is not kept.
        /// </summary>
        protected Vector2 originalPos = Vector2.zero;
        protected Vector2 originalScale = Vector2.one;
        protected float originalAlpha = 1f;

        protected Vector2 startPos = Vector2.zero;
        protected Vector2 endPos = Vector2.zero;
        protected Vector2 move = Vector2.zero;
        protected Vector2 scale = Vector2.zero;

        //*********** static *******************************

        public static BaseTransition2D StartTransitionIn(GameObject g, Transition2DInType type, float wait, float time)
        {
            BaseTransition2D transition = g.GetComponent<BaseTransition2D>();
            if (transition == null)
            {
                transition = g.AddComponent<BaseTransition2D>();
            }
            // A call while an enter is already running returns the running component and leaves
            // its type, wait and time unchanged.
            if (!transition.onTransitionIn)
            {
                transition.transitionInTime = time;
                transition.transitionInType = type;
                transition.transitionInWait = wait;
                transition.StartTransitionIn();
            }

            return transition;
        }

        public static BaseTransition2D StartTransitionOut(GameObject g, Transition2DOutType type, float wait, float time, bool destroy)
        {
            BaseTransition2D transition = g.GetComponent<BaseTransition2D>();
            if (transition == null)
            {
                transition = g.AddComponent<BaseTransition2D>();
            }
            // Exit settings stay untouched while an exit transition runs.
            if (!transition.onTransitionOut)
            {
                transition.transitionOutTime = time;
                transition.transitionOutType = type;
                transition.transitionOutWait = wait;
                transition.transitionOutDestroy = destroy;
                transition.StartTransitionOut();
            }

            return transition;
        }

        protected virtual void Start()
        {
            // The autostart is skipped when a transition was started before Start ran.
            if (!onTransitionIn && !onTransitionOut)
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
            if (!onTransitionIn)
            {
                gameObject.SetActive(true);

                transitionInAutoStart = false;
                onTransitionIn = true;
                // An exit still running is cancelled on the pose it saved, which this enter then
                // heads for.
                if (onTransitionOut)
                {
                    RestoreOriginal();
                    onTransitionOut = false;
                }

                // angle must be zeroed because only the rotate type sets it, and
                // UpdateTransitionIn adds it every frame.
                startPos = Vector2.zero;
                endPos = Vector2.zero;
                move = Vector2.zero;
                scale = Vector2.zero;
                alpha = 0;
                angle = 0;

                // The first transitionInWait seconds pass with no change, because the update only
                // acts once time is at or below transitionInTime.
                time = transitionInTime + transitionInWait;

                SaveOriginal();

                // A fully transparent object gets a target alpha of 1, so it has something to fade
                // in to.
                if (GetColorAlpha() <= 0)
                {
                    originalAlpha = 1f;
                }

                alpha = originalAlpha / transitionInTime;
                ChangeColorAlpha(0, false);

                switch (transitionInType)
                {
                    // Slides start one camera width or height away on the opposite side, e.g. with
                    // a world width of 20, left starts at x + 20 and moves at -20 /
                    // transitionInTime per second.
                    case Transition2DInType.left:
                        endPos.x = transform.position.x;
                        ChangePosX(endPos.x + BaseQuick2D.GetCameraWorldSize().x, false);
                        startPos.x = transform.position.x;
                        break;
                    case Transition2DInType.right:
                        endPos.x = transform.position.x;
                        ChangePosX(endPos.x - BaseQuick2D.GetCameraWorldSize().x, false);
                        startPos.x = transform.position.x;
                        break;
                    case Transition2DInType.up:
                        endPos.y = transform.position.y;
                        ChangePosY(endPos.y - BaseQuick2D.GetCameraWorldSize().y, false);
                        startPos.y = transform.position.y;
                        break;
                    case Transition2DInType.down:
                        endPos.y = transform.position.y;
                        ChangePosY(endPos.y + BaseQuick2D.GetCameraWorldSize().y, false);
                        startPos.y = transform.position.y;
                        break;
                    // Grow stores the growth per second back to the rest scale, then collapses x
                    // and y to zero.
                    case Transition2DInType.grow:
                        scale = transform.localScale / transitionInTime;

                        ChangeScaleXY(0, 0, false);
                        break;
                    // Starts one turn behind and adds 360 / transitionInTime degrees per second,
                    // ending on the saved angle, which RestoreOriginal then sets exactly.
                    case Transition2DInType.rotate:
                        angle = 360 / transitionInTime;
                        ChangeRotZ(transform.localEulerAngles.z - 360, false);
                        break;
                }

                move = (endPos - startPos) / transitionInTime;
            }
        }

        protected virtual void UpdateTransitionIn()
        {
            // When time runs out, the saved pose is written back, correcting drift from the summed
            // steps, and a pending exit autostart begins.
            time -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

            if (time <= 0)
            {
                RestoreOriginal();
                onTransitionIn = false;
                if (transitionOutAutoStart)
                {
                    StartTransitionOut();
                }
            }
            else if (time <= transitionInTime)
            {
                // All four channels step by rate times frame time; rotation here is incremental
                // rather than computed from elapsed time.
                ChangeColorAlpha(GetColorAlpha() + alpha * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), false);
                ChangeScaleXY(scale * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
                ChangeRotZ(angle * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
                ChangePosXY(move * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
            }
        }

        public virtual void StartTransitionOut()
        {
            // An inactive object is not given an exit.
            if (!onTransitionOut && gameObject.activeSelf)
            {
                transitionOutAutoStart = false;
                onTransitionOut = true;
                // An enter still running ends on the pose it saved first, so that pose is the one
                // saved below.
                if (onTransitionIn)
                {
                    RestoreOriginal();
                }
                onTransitionIn = false;

                startPos = Vector2.zero;
                endPos = Vector2.zero;
                scale = Vector2.zero;
                angle = 0;

                time = transitionOutTime + transitionOutWait;
                alpha = 0;

                SaveOriginal();

                // The fade rate comes from the alpha just saved, so it reaches zero after
                // transitionOutTime, e.g. alpha 0.8 over 0.5 s falls 1.6 per second.
                alpha = -GetColorAlpha() / transitionOutTime;

                switch (transitionOutType)
                {
                    // Exits slide one camera width or height past the rest position.
                    case Transition2DOutType.left:
                        startPos.x = transform.position.x;
                        endPos.x = startPos.x - BaseQuick2D.GetCameraWorldSize().x;
                        break;
                    case Transition2DOutType.right:
                        startPos.x = transform.position.x;
                        endPos.x = startPos.x + BaseQuick2D.GetCameraWorldSize().x;
                        break;
                    case Transition2DOutType.up:
                        startPos.y = transform.position.y;
                        endPos.y = startPos.y + BaseQuick2D.GetCameraWorldSize().y;
                        break;
                    case Transition2DOutType.down:
                        startPos.y = transform.position.y;
                        endPos.y = startPos.y - BaseQuick2D.GetCameraWorldSize().y;
                        break;
                    // Shrink and rotate use negative rates: the scale reaches zero, or the object
                    // turns one full revolution backwards.
                    case Transition2DOutType.shrink:
                        scale = -transform.localScale / transitionOutTime;
                        break;
                    case Transition2DOutType.rotate:
                        angle = -360 / transitionOutTime;
                        break;
                }

                move = (endPos - startPos) / transitionOutTime;
            }
        }

        protected virtual void UpdateTransitionOut()
        {
            time -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time <= 0)
            {
                // The object is hidden, then given back its rest pose and alpha for the next
                // enter; Destroy runs only with transitionOutDestroy.
                gameObject.SetActive(false);
                RestoreOriginal();
                onTransitionOut = false;

                if (transitionOutDestroy)
                {
                    Destroy(gameObject);
                }
            }
            else if (time <= transitionOutTime)
            {
                ChangeColorAlpha(GetColorAlpha() + alpha * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), false);
                ChangeScaleXY(scale * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
                ChangeRotZ(angle * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
                ChangePosXY(move * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
            }
        }

        /// <summary>
        /// Captures the z angle, x and y of position and scale, and alpha as the rest pose.
        /// </summary>
        protected virtual void SaveOriginal()
        {
            originalAngle = transform.localEulerAngles.z;
            originalPos = 1 * transform.position;
            originalScale = 1 * transform.localScale;
            originalAlpha = GetColorAlpha();
        }

        /// <summary>
        /// Writes every saved value absolutely, whatever the transition type.
        /// </summary>
        protected virtual void RestoreOriginal()
        {
            ChangeRotZ(originalAngle, false);
            ChangePosXY(originalPos, false);
            ChangeScaleXY(originalScale, false);
            ChangeColorAlpha(originalAlpha, false);
        }
    }
}
