/*
 * Moves a GameObject in x and y through ChangePosXY. It can go in a straight line at a fixed
 * velocity, with or without a time limit, or toward another GameObject, either at a fixed speed or
 * so as to reach it in a set time. Instance methods fill the shared speed, timing, target and
 * callback fields, and static helpers add the component when it is missing and call them. Update
 * advances the elapsed time by Time.deltaTime and steps the object, and EndTravel clears the
 * fields and runs the callback. A totalTime of zero means no time limit.
 */
using System;
using UnityEngine;

namespace Base
{
    public class BaseTravel2D : BaseMonoBehaviour2D
    {
        public bool useScaledTime = true;

        /// <summary>
        /// Runs once when a travel ends; starting another travel first replaces it, and the old
        /// callback is never called.
        /// </summary>
        protected Action endFunc = null;
        protected bool onTheMove = false;
        protected float totalTime = 0;
        protected float currentTime = 0;
        /// <summary>
        /// Per-second velocity in x and y; only the timed target mode rewrites it inside Update.
        /// </summary>
        protected float speedX = 0;
        protected float speedY = 0;
        protected GameObject target = null;
        protected float speed = 0;

        protected virtual void Update()
        {
            if (onTheMove)
            {
                // Elapsed time always follows Time.deltaTime, which scales with the time scale. It
                // is added before the checks, so the frame that passes totalTime sees a negative
                // remainder.
                currentTime += Time.deltaTime;
                if (target != null)
                {
                    // The z offset to the target is ignored here and in the distance check below,
                    // where the Vector3 positions convert to Vector2.
                    Vector2 dir = new Vector2(target.transform.position.x - transform.position.x, target.transform.position.y - transform.position.y);
                    // A time limit of zero selects chase mode: fixed speed, never stepping past the
                    // target, stopping within 0.1 units.
                    if (totalTime == 0)
                    {
                        float step = Mathf.Min(speed * Time.deltaTime, dir.magnitude);
                        ChangePosXY(transform.position.x + step * dir.normalized.x, transform.position.y + step * dir.normalized.y, false);
                        if (Vector2.Distance(transform.position, target.transform.position) < 0.1f)
                        {
                            EndTravel();
                        }
                    }
                    else
                    {
                        // Speed equals the remaining offset over the time left at the frame's
                        // start, recomputed each frame so a moving target is still met when
                        // totalTime runs out.
                        float timeLeft = Mathf.Max(totalTime - currentTime, 0) + Time.deltaTime;
                        speedX = (dir.x) / timeLeft;
                        // Example: 1 second in total and 0.5 elapsed after a 0.1 second frame give
                        // timeLeft 0.6, so a sixth of the offset is covered; the last frame covers
                        // all that remains.
                        speedY = (dir.y) / timeLeft;
                        ChangePosXY(transform.position.x + speedX * Time.deltaTime, transform.position.y + speedY * Time.deltaTime, false);
                        if (currentTime >= totalTime)
                        {
                            EndTravel();
                        }
                    }
                }
                else if (totalTime == 0 || currentTime < totalTime)
                {
                    ChangePosXY(transform.position.x + speedX * Time.deltaTime, transform.position.y + speedY * Time.deltaTime, false);
                }
                else
                {
                    // The frame that reaches totalTime moves for the time that was left at its start.
                    float timeLeft = totalTime - currentTime + Time.deltaTime;
                    // Example: 2 seconds in total and 1.98 elapsed before a 0.05 second frame
                    // leave 0.02 seconds of movement.
                    ChangePosXY(transform.position.x + speedX * timeLeft, transform.position.y + speedY * timeLeft, false);
                    EndTravel();
                }
            }
        }

        /// <summary>
        /// speedX and speedY keep their values, but Update ignores them once onTheMove is false.
        /// </summary>
        protected virtual void EndTravel()
        {
            onTheMove = false;
            // The fields reset before the callback runs, so any travel it starts is kept.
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
        /// Gets or adds the component and starts the travel on it, replacing any travel already
        /// running there; the other helpers below work the same way.
        /// </summary>
        public static BaseTravel2D ToPositionWithSpeed(GameObject g, Vector2 pos, float speed, Action endFunction = null)
        {
            BaseTravel2D st = g.GetComponent<BaseTravel2D>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel2D>();
            }

            st.ToPositionWithSpeed(pos, speed, endFunction);

            return st;
        }

        public virtual void ToPositionWithSpeed(Vector2 pos, float speed, Action endFunction = null)
        {
            onTheMove = true;
            target = null;

            Vector2 dir = new Vector2(pos.x - transform.position.x, pos.y - transform.position.y);
            // For example, a distance of 10 at speed 5 gives 2 seconds. A distance of zero gives
            // totalTime zero, which would mean no end, so the travel ends at once.
            float t = dir.magnitude / speed;
            // The velocity is speed along the unit direction, so after t seconds the object is on
            // pos, and Update trims the last frame.
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;

            totalTime = t;
            currentTime = 0;
            endFunc = endFunction;
            if (t == 0)
            {
                EndTravel();
            }
        }

        public static BaseTravel2D ToPositionInTime(GameObject g, Vector2 pos, float time, Action endFunction = null)
        {
            BaseTravel2D st = g.GetComponent<BaseTravel2D>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel2D>();
            }

            st.ToPositionInTime(pos, time, endFunction);

            return st;
        }

        public virtual void ToPositionInTime(Vector2 pos, float time, Action endFunction = null)
        {
            onTheMove = true;
            target = null;

            Vector2 dir = new Vector2(pos.x - transform.position.x, pos.y - transform.position.y);
            // A time of zero would make the speed infinite and mean no time limit, so such a
            // travel puts the object on the position and ends at once.
            float speed = dir.magnitude / time;
            // Example: 6 units in 3 seconds gives 2 per second along the offset.
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;

            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
            if (time <= 0)
            {
                ChangePosXY(pos, false);
                EndTravel();
            }
        }

        public static BaseTravel2D WithSpeedInTime(GameObject g, Vector2 dir, float speed, float time, Action endFunction = null)
        {
            BaseTravel2D st = g.GetComponent<BaseTravel2D>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel2D>();
            }

            st.WithSpeedInTime(dir, speed, time, endFunction);

            return st;
        }

        /// <summary>
        /// Only the direction of dir counts. A zero dir normalizes to zero, so the object stands
        /// still until the time runs out and EndTravel runs.
        /// </summary>
        public virtual void WithSpeedInTime(Vector2 dir, float speed, float time, Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;

            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
        }

        public static BaseTravel2D WithSpeed(GameObject g, Vector2 dir, float speed, Action endFunction = null)
        {
            BaseTravel2D st = g.GetComponent<BaseTravel2D>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel2D>();
            }

            st.WithSpeed(dir, speed, endFunction);

            return st;
        }

        /// <summary>
        /// With no target and no limit, Update takes a full step every frame and never ends this
        /// travel; only a new travel stops it.
        /// </summary>
        public virtual void WithSpeed(Vector2 dir, float speed, Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;

            totalTime = 0;
            currentTime = 0;
            endFunc = endFunction;
        }

        public static BaseTravel2D ToTargetWithSpeed(GameObject g, GameObject target, float speed, Action endFunction = null)
        {
            BaseTravel2D st = g.GetComponent<BaseTravel2D>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel2D>();
            }

            st.ToTargetWithSpeed(target, speed, endFunction);

            return st;
        }

        /// <summary>
        /// The chase reads target and speed, following the target's current position each frame
        /// until it is within 0.1 units.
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

        public static BaseTravel2D ToTargetInTime(GameObject g, GameObject target, float time, Action endFunction = null)
        {
            BaseTravel2D st = g.GetComponent<BaseTravel2D>();

            if (st == null)
            {
                st = g.AddComponent<BaseTravel2D>();
            }

            st.ToTargetInTime(target, time, endFunction);

            return st;
        }

        /// <summary>
        /// Update recomputes the velocity from the target's current position each frame, so the
        /// object still arrives when the time runs out even if the target moves.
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
