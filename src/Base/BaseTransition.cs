/*
 * Animates a GameObject into and out of view. An enter fades it in from zero alpha and can also
 * slide it in from an offset, grow it from zero scale, or turn it one full revolution about an
 * axis; an exit does the reverse, then deactivates and optionally destroys the object.
 * StartTransitionIn and StartTransitionOut save the rest pose, set a countdown of wait plus
 * duration, and precompute per-second rates. Update then drives UpdateTransitionIn or
 * UpdateTransitionOut, which hold still during the wait, apply the rates, and finally restore the
 * saved pose exactly. Starting one direction cancels the other, and an enter can chain into an
 * exit through transitionOutAutoStart.
 */
using UnityEngine;

namespace Base
{
    public class BaseTransition : BaseMonoBehaviour
    {
        public enum TransitionInType
        {
            fade,
            left,
            right,
            down,
            up,
            front,
            back,
            grow,
            rotateX,
            rotateY,
            rotateZ
        }

        public enum TransitionOutType
        {
            fade,
            left,
            right,
            down,
            up,
            front,
            back,
            shrink,
            rotateX,
            rotateY,
            rotateZ
        }

        /// <summary>
        /// Autostart flags are read in Start, and transitionOutAutoStart is also read when an enter
        /// ends; each start method clears its own flag, so each auto-starts at most once.
        /// </summary>
        public bool transitionInAutoStart = false;
        public bool transitionInAvailable = false;
        public float transitionInWait = 0;
        public TransitionInType transitionInType;

        [HideInInspector] public bool onTransitionIn;

        public bool transitionOutAutoStart = false;
        public bool transitionOutAvailable = false;
        public float transitionOutWait = 0;
        public bool transitionOutDestroy = false;
        public TransitionOutType transitionOutType;

        [HideInInspector] public bool onTransitionOut;

        public bool useScaledTime = true;

        public float transitionInTime = 0.5f;
        public float transitionOutTime = 0.5f;

        /// <summary>
        /// time counts down from duration plus wait; alpha is the alpha change per second.
        /// </summary>
        protected float time;
        protected float alpha;
        /// <summary>
        /// Rest pose saved when a transition starts and written back when it ends or is cancelled.
        /// </summary>
        protected Vector3 originalAngle = Vector3.zero;
        protected Vector3 originalPos = Vector3.zero;
        protected Vector3 originalScale = Vector3.one;
        protected float originalAlpha = 1f;

        /// <summary>
        /// Rates are zeroed at each start so only the chosen type moves: move is position change,
        /// scale is scale change and angle is degrees, each per second.
        /// </summary>
        protected Vector3 startPos = Vector3.zero;
        protected Vector3 endPos = Vector3.zero;
        protected Vector3 move = Vector3.zero;
        protected Vector3 scale = Vector3.zero;
        protected Vector3 angle = Vector3.zero;

        /// <summary>
        /// World units that a slide transition travels.
        /// </summary>
        protected float transitionMove = 10;

        //*********** static *******************************

        public static BaseTransition StartTransitionIn(GameObject g, TransitionInType type, float wait, float time)
        {
            BaseTransition transition = g.GetComponent<BaseTransition>();
            if (transition == null)
            {
                transition = g.AddComponent<BaseTransition>();
            }
            // Settings are only replaced, and the enter started, when no enter transition is
            // running.
            if (!transition.onTransitionIn)
            {
                transition.transitionInTime = time;
                transition.transitionInType = type;
                transition.transitionInWait = wait;
                transition.StartTransitionIn();
            }

            return transition;
        }

        public static BaseTransition StartTransitionOut(GameObject g, TransitionOutType type, float wait, float time, bool destroy)
        {
            BaseTransition transition = g.GetComponent<BaseTransition>();
            if (transition == null)
            {
                transition = g.AddComponent<BaseTransition>();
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

        private void Start()
        {
            // The autostart is skipped when a transition was already started before Start ran, for
            // example by a static call, so it is not restarted.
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

        private void Update()
        {
            // Exit is checked first, so it wins if both flags are ever set.
            if (onTransitionOut)
            {
                UpdateTransitionOut();
            }
            else if (onTransitionIn)
            {
                UpdateTransitionIn();
            }
        }

        public void StartTransitionIn()
        {
            if (!onTransitionIn)
            {
                // Activating first lets an enter run on a hidden object, whose Update then ticks
                // the countdown.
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

                startPos = Vector3.zero;
                endPos = Vector3.zero;
                move = Vector3.zero;
                scale = Vector3.zero;
                angle = Vector3.zero;

                // While time is above transitionInTime, UpdateTransitionIn changes nothing, so the
                // object waits at its start pose; e.g. wait 1 and time 0.5 give 1.5, with motion
                // only in the last 0.5 s.
                time = transitionInTime + transitionInWait;

                SaveOriginal();

                // An object that starts fully transparent would fade in to nothing, so its target
                // alpha becomes 1.
                if (GetColorAlpha() <= 0)
                {
                    originalAlpha = 1f;
                }

                // Alpha climbs from zero at target / duration per second, e.g. a target of 1 over
                // 0.5 s rises 2 per second.
                alpha = originalAlpha / transitionInTime;
                ChangeColorAlpha(0, false);

                switch (transitionInType)
                {
                    // Each slide records the rest coordinate as the end, shifts the object
                    // transitionMove away on the other side and records that as the start; left
                    // starts 10 units to the right, so move.x becomes -10 / transitionInTime.
                    case TransitionInType.left:
                        endPos.x = transform.position.x;
                        ChangePosX(endPos.x + transitionMove, false);
                        startPos.x = transform.position.x;
                        break;
                    case TransitionInType.right:
                        endPos.x = transform.position.x;
                        ChangePosX(endPos.x - transitionMove, false);
                        startPos.x = transform.position.x;
                        break;
                    case TransitionInType.up:
                        endPos.y = transform.position.y;
                        ChangePosY(endPos.y - transitionMove, false);
                        startPos.y = transform.position.y;
                        break;
                    case TransitionInType.down:
                        endPos.y = transform.position.y;
                        ChangePosY(endPos.y + transitionMove, false);
                        startPos.y = transform.position.y;
                        break;
                    case TransitionInType.front:
                        endPos.z = transform.position.z;
                        ChangePosZ(endPos.z - transitionMove, false);
                        startPos.z = transform.position.z;
                        break;
                    case TransitionInType.back:
                        endPos.z = transform.position.z;
                        ChangePosZ(endPos.z + transitionMove, false);
                        startPos.z = transform.position.z;
                        break;
                    // Grow stores the per-second growth that takes a zero scale back to the rest
                    // scale in transitionInTime, then collapses the scale to zero.
                    case TransitionInType.grow:
                        scale.x = transform.localScale.x / transitionInTime;
                        scale.y = transform.localScale.y / transitionInTime;
                        scale.z = transform.localScale.z / transitionInTime;

                        ChangeScale(0, 0, 0, false);
                        break;
                    // Rotations start one full turn behind the rest angle on their axis, and the
                    // 360 / transitionInTime rate brings them back.
                    case TransitionInType.rotateX:
                        angle.x = 360 / transitionInTime;
                        ChangeRotX(transform.localEulerAngles.x - 360, false);
                        break;
                    case TransitionInType.rotateY:
                        angle.y = 360 / transitionInTime;
                        ChangeRotY(transform.localEulerAngles.y - 360, false);
                        break;
                    case TransitionInType.rotateZ:
                        angle.z = 360 / transitionInTime;
                        ChangeRotZ(transform.localEulerAngles.z - 360, false);
                        break;
                }

                // Axes no slide touched have start and end both zero, so their rate is zero.
                move.x = (endPos.x - startPos.x) / transitionInTime;
                move.y = (endPos.y - startPos.y) / transitionInTime;
                move.z = (endPos.z - startPos.z) / transitionInTime;
            }
        }

        /// <summary>
        /// Once time reaches zero, the saved pose is written back exactly, removing drift from the
        /// summed steps, and an exit marked for autostart begins at once.
        /// </summary>
        protected virtual void UpdateTransitionIn()
        {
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
                // Alpha, scale and position are stepped by rate times frame time with the true
                // flag, while rotation is set absolutely from elapsed time; for non-rotating types
                // angle is zero, and this just holds the saved angle.
                ChangeColorAlpha(alpha * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);

                ChangeScale(scale * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);

                ChangeRot(originalAngle + (transitionInTime - time) * angle, false);

                ChangePos(move * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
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
                // saved below. Clearing the enter flag lets a later StartTransitionIn start again.
                if (onTransitionIn)
                {
                    RestoreOriginal();
                }
                onTransitionIn = false;

                startPos = Vector3.zero;
                endPos = Vector3.zero;
                move = Vector3.zero;
                scale = Vector3.zero;
                angle = Vector3.zero;
                // Uses the same wait-then-move countdown as the enter; alpha falls by the current
                // alpha per second over transitionOutTime, reaching zero at the end.
                time = transitionOutTime + transitionOutWait;
                alpha = -GetColorAlpha() / transitionOutTime;

                SaveOriginal();

                // Exits start at the rest pose and head transitionMove away, e.g. left ends 10
                // units to the left; back adds to z and front subtracts from it.
                switch (transitionOutType)
                {
                    case TransitionOutType.left:
                        startPos.x = transform.position.x;
                        endPos.x = startPos.x - transitionMove;
                        break;
                    case TransitionOutType.right:
                        startPos.x = transform.position.x;
                        endPos.x = startPos.x + transitionMove;
                        break;
                    case TransitionOutType.up:
                        startPos.y = transform.position.y;
                        endPos.y = startPos.y + transitionMove;
                        break;
                    case TransitionOutType.down:
                        startPos.y = transform.position.y;
                        endPos.y = startPos.y - transitionMove;
                        break;
                    case TransitionOutType.back:
                        startPos.z = transform.position.z;
                        endPos.z = startPos.z + transitionMove;
                        break;
                    case TransitionOutType.front:
                        startPos.z = transform.position.z;
                        endPos.z = startPos.z - transitionMove;
                        break;
                    case TransitionOutType.shrink:
                        // Shrink and the rotations use negative rates: the scale reaches zero, or
                        // the object turns one full revolution backwards and ends on its saved
                        // angle.
                        scale = -transform.localScale / transitionOutTime;
                        break;
                    case TransitionOutType.rotateX:
                        angle.x = -360 / transitionOutTime;
                        break;
                    case TransitionOutType.rotateY:
                        angle.y = -360 / transitionOutTime;
                        break;
                    case TransitionOutType.rotateZ:
                        angle.z = -360 / transitionOutTime;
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
                // Deactivating and then restoring leaves the hidden object at its rest pose and
                // original alpha, ready for the next enter; Destroy follows only with
                // transitionOutDestroy.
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
                ChangeColorAlpha(alpha * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);

                ChangeScale(scale * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);

                ChangeRot(originalAngle + (transitionOutTime - time) * angle, false);

                ChangePos(move * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), true);
            }
        }

        /// <summary>
        /// Both start methods call this after any cancelled transition is restored, so what is
        /// saved is the rest pose.
        /// </summary>
        protected virtual void SaveOriginal()
        {
            originalAngle = 1 * transform.localEulerAngles;
            originalPos = 1 * transform.position;
            originalScale = 1 * transform.localScale;
            originalAlpha = GetColorAlpha();
        }

        /// <summary>
        /// Sets every saved value absolutely, whatever the transition type.
        /// </summary>
        protected virtual void RestoreOriginal()
        {
            ChangeRot(originalAngle, false);
            ChangePos(originalPos, false);
            ChangeScale(originalScale, false);
            ChangeColorAlpha(originalAlpha, false);
        }
    }
}
