/*
 * Steps an Animator integer parameter through the range from minAnimState to maxAnimState, moving
 * to the next value every changeTime seconds and wrapping back to the minimum after the maximum.
 * Start sets the first value, and Update accumulates time and resets it to zero on each change.
 * Without an Animator the counter still advances, but nothing is written.
 */
using UnityEngine;

namespace Base
{
    public class BaseTestAnimations : MonoBehaviour
    {
        public bool useScaledTime = true;
        public int minAnimState = 0;
        public int maxAnimState = 3;
        public string varName = "AnimState";

        public float changeTime = 2;

        protected float time;
        protected int animState;

        protected Animator animator;

        protected virtual void Start()
        {
            animator = GetComponent<Animator>();

            animState = minAnimState;
            if (animator != null)
            {
                animator.SetInteger(varName, animState);
            }
        }

        protected virtual void Update()
        {

            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time >= changeTime)
            {
                animState++;
                time = 0;
                if (animState > maxAnimState)
                {
                    animState = minAnimState;
                }
                if (animator != null)
                {
                    animator.SetInteger(varName, animState);
                }
            }
        }
    }
}
