using Base;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Moves back and forth between two points, pausing waitTimeAtEnd at each end.
    /// </summary>
    public class MovingPlatform : BaseMonoBehaviour2D
    {
        public Vector2 startPosition;
        public Vector2 endPosition;
        public float speed;
        public float waitTimeAtEnd;
        
        public float waitingTime;
        public bool waiting;

        private Vector3 direction;

        void Start()
        {
            // Direction is only the sign on each axis, so a diagonal path moves at the same rate
            // on x and y, and the shorter axis arrives first.
            int dirX = 0;
            int dirY = 0;

            transform.position = startPosition;
            waitingTime = waitTimeAtEnd;
            // It waits at the start as at each end, so the turn in Update is not reached there
            // before it first moves.
            waiting = true;
            
            if (endPosition.x - startPosition.x > 0)
            {
                dirX = 1;
            }
            else if (endPosition.x - startPosition.x < 0)
            {
                dirX = -1;
            }

            if (endPosition.y - startPosition.y > 0)
            {
                dirY = 1;
            }
            else if (endPosition.y - startPosition.y < 0)
            {
                dirY = -1;
            }

            direction = new Vector3(dirX, dirY, 0);

        }

        void Update ()
        {
            if (waiting)
            {
                waitingTime -= Time.deltaTime;
                if (waitingTime <= 0)
                {
                    waiting = false;
                    waitingTime = waitTimeAtEnd;
                    // Steps once on leaving the wait so the next frame is no longer at the end
                    // point and does not trigger the turn again.
                    transform.position += direction * Time.deltaTime * speed;
                }
            }
            else if (Vector2.Distance(transform.position, startPosition) == 0 || Vector2.Distance(transform.position, endPosition) == 0)
            {
                waiting = true;
                direction *= -1;
            }
            else
            {
                // Kept inside the box between the two points, so each axis stops exactly on the
                // end it heads for and the turn above is reached.
                Vector2 next = transform.position + direction * Time.deltaTime * speed;
                transform.position = new Vector2(Mathf.Clamp(next.x, Mathf.Min(startPosition.x, endPosition.x), Mathf.Max(startPosition.x, endPosition.x)),
                    Mathf.Clamp(next.y, Mathf.Min(startPosition.y, endPosition.y), Mathf.Max(startPosition.y, endPosition.y)));
            }
        }
    }
}
