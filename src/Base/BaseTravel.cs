/*
 * Moves a GameObject through ChangePos each frame. It can go in a straight line at a fixed
 * velocity, with or without a time limit, or toward another GameObject, either at a fixed speed or
 * so as to reach it in a set time. Each mode has an instance method that fills the shared speed,
 * timing, target and callback fields, and a static helper that adds the component when it is
 * missing and calls that method. Update reads those fields every frame, and EndTravel clears them
 * and runs the callback. A totalTime of zero means the travel has no time limit.
 */
using System;
using UnityEngine;

namespace Base
{
    public class BaseTravel : BaseMonoBehaviour
    {
        /// <summary>
        /// Selects Time.deltaTime or Time.unscaledDeltaTime for both the elapsed time and each
        /// step.
        /// </summary>
        public bool useScaledTime = true;

        /// <summary>
        /// Runs once when a travel ends; a new travel started before then replaces it, and the old
        /// callback is never called.
        /// </summary>
        protected Action endFunc = null;
        protected bool onTheMove = false;
        /// <summary>
        /// Zero means no limit: a velocity travel runs until another travel replaces it, and a
        /// target travel chases until it is close.
        /// </summary>
        protected float totalTime = 0;
        protected float currentTime = 0;
        /// <summary>
        /// Per-second velocity for travels without a target; the timed target mode rewrites these
        /// values every frame.
        /// </summary>
        protected float speedX = 0;
        protected float speedY = 0;
        protected float speedZ = 0;
        protected GameObject target = null;
        protected float speed = 0;

        protected virtual void Update()
        {
            if (onTheMove)
            {
                // Elapsed time is advanced before the checks, so the frame that passes totalTime
                // sees a negative remainder, and the branches below add the frame time back.
                currentTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
                if(target != null)
                {
                    Vector3 dir = new Vector3(target.transform.position.x - transform.position.x, target.transform.position.y - transform.position.y, target.transform.position.z - transform.position.z);
                    // With no time limit the object chases the target at a fixed speed and stops
                    // once it is within 0.1 units of it; a step never goes past the target.
                    if (totalTime == 0)
                    {
                        float step = Mathf.Min(speed * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), dir.magnitude);
                        ChangePos(transform.position.x + step * dir.normalized.x, transform.position.y + step * dir.normalized.y, transform.position.z + step * dir.normalized.z, false);
                        if (Vector3.Distance(transform.position, target.transform.position) < 0.1f)
                        {
                            EndTravel();
                        }
                    }
                    else
                    {
                        // The speed is recomputed every frame from the remaining distance over the
                        // time left at the frame's start, so a moving target is still met on time;
                        // the last frame covers what remains.
                        float timeLeft = Mathf.Max(totalTime - currentTime, 0) + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                        // Example: with 1 second in total, 0.5 elapsed after this frame and a 0.1
                        // second frame, timeLeft is 0.6 and a sixth of the offset is covered; on
                        // the last frame timeLeft equals the frame time, so the object lands on
                        // the target.
                        speedX = (dir.x) / timeLeft;
                        speedY = (dir.y) / timeLeft;
                        speedZ = (dir.z) / timeLeft;
                        ChangePos(transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), false);
                        if (currentTime >= totalTime)
                        {
                            EndTravel();
                        }
                    }
                }
                else if(totalTime == 0 || currentTime < totalTime)
                {
                    ChangePos(transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), false);
                }
                else
                {
                    // The frame that reaches totalTime moves for the time that was left at its start.
                    float timeLeft = totalTime - currentTime + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                    // Example: 2 seconds in total with 1.98 elapsed before a 0.05 second frame
                    // gives 0.02 seconds of movement, so the object stops where its time runs out.
                    ChangePos(transform.position.x + speedX * timeLeft, transform.position.y + speedY * timeLeft, transform.position.z + speedZ * timeLeft, false);
                    EndTravel();
                }
            }
        }

        /// <summary>
        /// speedX, speedY and speedZ keep their values, but Update ignores them once onTheMove is
        /// false.
        /// </summary>
        protected virtual void EndTravel()
        {
            onTheMove = false;
            // The fields are cleared before the callback runs, so a callback that starts a new
            // travel keeps it.
            Action end = endFunc;
            target = null;
            endFunc = null;
            totalTime = 0;
            currentTime = 0;
            speed = 0;
            if (end != null)
            {
                end();
            }
        }

        /// <summary>
        /// Gets or adds the component on g and starts the travel on it, replacing any travel
        /// already running there; the other static helpers work the same way.
        /// </summary>
        public static BaseTravel ToPositionWithSpeed(GameObject g, Vector3 pos, float speed, Action endFunction = null)
        {
            BaseTravel st = g.GetComponent<BaseTravel>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel>();
            }

            st.ToPositionWithSpeed(pos, speed, endFunction);

            return st;
        }

        public virtual void ToPositionWithSpeed(Vector3 pos, float speed, Action endFunction = null)
        {
            onTheMove = true;
            target = null;

            Vector3 dir = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, pos.z - transform.position.z);
            // The time is distance over speed, e.g. 10 units at 5 per second gives 2 seconds. When
            // the distance is zero, totalTime is zero, which would mean no end, so the travel ends
            // at once.
            float t = dir.magnitude / speed;
            // The velocity is speed along the unit direction, so after t seconds the object is on
            // pos, and Update trims the last frame.
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;

            totalTime = t;
            currentTime = 0;
            endFunc = endFunction;
            if (t == 0)
            {
                EndTravel();
            }
        }

        public static BaseTravel ToPositionInTime(GameObject g, Vector3 pos, float time, Action endFunction = null)
        {
            BaseTravel st = g.GetComponent<BaseTravel>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel>();
            }

            st.ToPositionInTime(pos, time, endFunction);

            return st;
        }

        public virtual void ToPositionInTime(Vector3 pos, float time, Action endFunction = null)
        {
            onTheMove = true;
            target = null;

            Vector3 dir = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, pos.z - transform.position.z);
            // A time of zero would give an infinite speed here, and totalTime of zero means no
            // end, so such a travel puts the object on the position and ends at once.
            float speed = dir.magnitude / time;
            // Example: 6 units in 3 seconds gives a speed of 2 along the offset.
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;

            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
            if (time <= 0)
            {
                ChangePos(pos, false);
                EndTravel();
            }
        }

        public static BaseTravel WithSpeedInTime(GameObject g, Vector3 dir, float speed, float time, Action endFunction = null)
        {
            BaseTravel st = g.GetComponent<BaseTravel>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel>();
            }

            st.WithSpeedInTime(dir, speed, time, endFunction);

            return st;
        }

        /// <summary>
        /// Only the direction of dir counts, because it is normalized. A zero dir normalizes to a
        /// zero vector, so the object stays put until time runs out.
        /// </summary>
        public virtual void WithSpeedInTime(Vector3 dir, float speed, float time, Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;

            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
        }

        public static BaseTravel WithSpeed(GameObject g, Vector2 dir, float speed, Action endFunction = null)
        {
            BaseTravel st = g.GetComponent<BaseTravel>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel>();
            }

            // The Vector2 direction converts to a Vector3 with z zero, so travels started here
            // stay in x and y.
            st.WithSpeed(dir, speed, endFunction);

            return st;
        }

        /// <summary>
        /// With no target and no limit, Update never ends this travel; only a new travel stops it.
        /// </summary>
        public virtual void WithSpeed(Vector3 dir, float speed, Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;

            totalTime = 0;
            currentTime = 0;
            endFunc = endFunction;
        }

        public static BaseTravel ToTargetWithSpeed(GameObject g, GameObject target, float speed, Action endFunction = null)
        {
            BaseTravel st = g.GetComponent<BaseTravel>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel>();
            }

            st.ToTargetWithSpeed(target, speed, endFunction);

            return st;
        }

        /// <summary>
        /// The chase uses target and speed, following the target's current position each frame.
        /// </summary>
        public virtual void ToTargetWithSpeed(GameObject target, float speed, Action endFunction = null)
        {
            onTheMove = true;
            this.target = target;
            this.speed = speed;

            totalTime = 0;
            currentTime = 0;
            endFunc = endFunction;
        }

        public static BaseTravel ToTargetInTime(GameObject g, GameObject target, float time, Action endFunction = null)
        {
            BaseTravel st = g.GetComponent<BaseTravel>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel>();
            }

            st.ToTargetInTime(target, time, endFunction);

            return st;
        }

        /// <summary>
        /// Update recomputes the velocity each frame from the target's position, so the object
        /// still arrives on time if the target moves.
        /// </summary>
        public virtual void ToTargetInTime(GameObject target, float time, Action endFunction = null)
        {
            onTheMove = true;
            this.target = target;

            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
        }
    }
}
