/*
 * Drives an orthographic 2D camera from touch and mouse input, eases toward move and zoom targets,
 * can frame the living players, and clamps size and position to configured bounds. ZoomCamera and
 * MoveCamera only store a target and a speed; Update advances them by frame time and calls
 * BoundCamera after each step so the view settles inside the limits. Input checks stop at the
 * first one that reports it handled the frame. Pinch, Wheel, Drag, Swipe and Press are virtual
 * hooks that subclasses can replace.
 */
using UnityEngine;
using Game;

namespace Base
{
	public class BaseCamera2D : BaseMonoBehaviour2D
	{
		/// <summary>
		/// When either follow flag is set, FollowTargets recentres and resizes the view each frame
		/// to fit the living players in this array; null entries are skipped.
		/// </summary>
		public bool followX;
		public bool followY;
		public BasePlayer2D[] players;

		/// <summary>
		/// Gates MoveCamera only; FollowTargets and BoundCamera still reposition the camera when
		/// this is false.
		/// </summary>
		public bool canMove;
		/// <summary>
		/// World-space limits that BoundCamera keeps the visible area inside on each enabled axis;
		/// the defaults span 0 to 12.8 by 0 to 7.2, and the start position 6.4, 3.6 is their
		/// centre.
		/// </summary>
		public bool boundX;
		public float leftBound;
		public float rightBound = 12.8f;
		public bool boundY;
		public float topBound = 7.2f;
		public float bottomBound;
		public bool canDrag;
		public float startPosX = 6.4f;
		public float startPosY = 3.6f;
		/// <summary>
		/// Screen-pixel distance a press must travel before it counts as a drag; swipeTolerance is
		/// the matching threshold for a swipe.
		/// </summary>
		public float dragTolerance = 10;
		[HideInInspector]
		public Camera cam;

		/// <summary>
		/// Sizes are orthographic half-heights; zoomMin and zoomMax are enforced only when
		/// boundZoom is set, and zoomStep and pinchStep scale one clamped wheel or pinch unit.
		/// </summary>
		public bool canZoom;
		public float zoomMin = 3.6f;
		public float zoomStart = 3.6f;
		public float zoomMax = 3.6f;
		public float zoomStep = 0.5f;
		public float pinchStep = 0.5f;
		public bool boundZoom;
		
		public bool canWheel;
		public bool canPinch;
		public bool canSwipe;
		public float swipeTolerance = 50;
		public bool canPress;

		/// <summary>
		/// Per-press state kept across frames by CheckPress: where the current drag segment began,
		/// which touch owns it (-1 for the mouse), whether the press is live, and whether it moved
		/// far enough to stop counting as a tap.
		/// </summary>
		protected Vector2 dragStartPos;
		protected int dragFingerId = 0;
		protected bool pressed;
		protected bool hasMoved;
		protected float pinchDistance;
		/// <summary>
		/// Tween state written by ZoomCamera and MoveCamera and consumed by Update until the target
		/// is within 0.01.
		/// </summary>
		protected bool zoomCamera;
		protected float cameraZoom;
		protected float zoomSpeed;
		protected bool moveCamera;
		protected Vector2 cameraPos;
		protected float cameraSpeed;


		/// <summary>
		/// ResetCamera uses cam, so the Camera must be cached first.
		/// </summary>
		protected virtual void Awake()
		{
			cam = GetComponent<Camera>();
			ResetCamera();
		}

		/// <summary>
		/// Orthographic mode is forced because the bound and follow maths treat orthographicSize as
		/// the half-height in world units.
		/// </summary>
		public void ResetCamera()
		{
			cam.orthographic = true;
			cam.orthographicSize = zoomStart;
			gameObject.ChangePosXY(startPosX,startPosY);
			BoundCamera();
		}

		/// <summary>
		/// Speed is distance divided by time, so the tween lasts about time seconds at any frame
		/// rate; zooming from 3.6 to 4.6 in 0.1 gives 10 units per second, about 0.17 per frame at
		/// 60 fps.
		/// </summary>
		public virtual void ZoomCamera(float newZoom, float time)
		{
			if(canZoom)
			{
				float prevZoom = cam.orthographicSize;

				cameraZoom = newZoom;
				zoomSpeed = Mathf.Abs((newZoom - prevZoom))/time;
				zoomCamera = true;
			}
		}

		/// <summary>
		/// Same scheme as ZoomCamera: straight-line distance over time gives the constant speed
		/// that Update feeds to MoveTowards.
		/// </summary>
		public virtual void MoveCamera(Vector2 newPos, float time)
		{
			if(canMove)
			{
				Vector2 prevPos = new Vector2(transform.position.x, transform.position.y);

				cameraPos = newPos;
				cameraSpeed = Mathf.Abs((newPos-prevPos).magnitude)/time;
				moveCamera = true;
			}
		}

		protected virtual void Update()
		{
			// While the camera is locked or a UI element took the click, input is skipped and any
			// held press is dropped, so a drag cannot resume later.
			if(!InputManager.instance.cameraLock && !InputManager.instance.uiClicked)
			{
				// Input settings come from the main camera's component, which need not be this
				// one; this local cam shadows the field only inside this block.
				var cam = Camera.main;
				var camLogic = cam != null ? cam.GetComponent<BaseCamera2D>() : null;
				if(cam!=null && camLogic!=null)
				{
					// A pinch that is handled stops press handling, and either one stops the wheel
					// in the same frame.
					bool checkedInput = false;

					//Check pinch
					if(!checkedInput && camLogic.canPinch)
						checkedInput = CheckPinch(cam, camLogic);

					//Check press
					if(!checkedInput)
						checkedInput = CheckPress(cam, camLogic);

					//Check mouse wheel
					if(!checkedInput && camLogic.canWheel)
						checkedInput = CheckWheel(cam, camLogic);
				}
				else
				{
					pressed = false;
				}
			}
			else
			{
				pressed = false;
			}

			//Reset UI clicked
			InputManager.instance.uiClicked = false;

			// Following runs before the tweens, so an active move or zoom is applied on top of the
			// follow result in the same frame.
			FollowTargets();

			if(moveCamera)
			{
				var currentPos = new Vector2(transform.position.x, transform.position.y);

				Vector2 nextPos;
				float distance = Vector2.Distance(currentPos, cameraPos);
				// Within 0.01 the target is snapped to and the tween ends instead of creeping
				// forward in ever smaller steps.
				if(distance <= 0.01f)
				{
					nextPos = cameraPos;
					moveCamera = false;
				}
				else
				{
					nextPos = Vector2.MoveTowards(currentPos, cameraPos, Time.deltaTime * cameraSpeed);
				}
				gameObject.ChangePosXY(nextPos);

				BoundCamera();
			}
			
			if(zoomCamera)
			{
				float currentZoom = cam.orthographicSize;
				
				float nextZoom;
				float distance = Mathf.Abs((currentZoom - cameraZoom));
				if(distance <= 0.01f)
				{
					nextZoom = cameraZoom;
					zoomCamera = false;
				}
				else
				{
					nextZoom = Mathf.MoveTowards(currentZoom, cameraZoom, Time.deltaTime * zoomSpeed);
				}
				cam.orthographicSize = nextZoom;

				BoundCamera();
			}
		}

		/// <summary>
		/// Zoom is clamped first because the half-extents used for the position checks come from
		/// the size. On each axis a view wider than the span is centred in it; otherwise the
		/// crossing edge is pushed back. Example: size 3.6 at 16:9 gives half-width 6.4; with
		/// bounds 0 to 12.8 and x 5, the left edge -1.4 is moved so x becomes 6.4.
		/// </summary>
		protected virtual void BoundCamera()
		{
			if(boundZoom || boundX || boundY)
			{
				var camPos = new Vector2(transform.position.x, transform.position.y);

				if(boundZoom)
				{
					cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, zoomMin, zoomMax);
				}
				
				if(boundX)
				{
					float halfWidth = cam.orthographicSize * cam.aspect;
					float leftSide = camPos.x - halfWidth;
					float rightSide = camPos.x + halfWidth;
					float distanceBetweenBounds = rightBound - leftBound;
					// Too wide to fit: size 4 at 16:9 gives half-width about 7.1, more than 6.4,
					// so x is pinned to the middle of the span.
					if(halfWidth > distanceBetweenBounds / 2)
					{
						camPos.x = leftBound + (distanceBetweenBounds / 2);
					}
					else if(leftSide < leftBound)
					{
						camPos.x = leftBound + halfWidth;
					}
					else if(rightSide > rightBound)
					{
						camPos.x = rightBound - halfWidth;
					}
				}
				
				if(boundY)
				{
					float halfHeight = cam.orthographicSize;
					float topSide = camPos.y + halfHeight;
					float bottomSide = camPos.y - halfHeight;
					float distanceBetweenBounds = topBound - bottomBound;
					if(halfHeight > distanceBetweenBounds / 2)
					{
						camPos.y = bottomBound + (distanceBetweenBounds / 2);
					}
					else if(bottomSide < bottomBound)
					{
						camPos.y = bottomBound + halfHeight;
					}
					else if(topSide > topBound)
					{
						camPos.y = topBound - halfHeight;
					}
				}

				gameObject.ChangePosXY(camPos);
			}
		}

		/// <summary>
		/// Frames the box around playing, non-dead players plus a 3-unit margin and takes the
		/// larger of the horizontal and vertical zooms. Example: players at x 0 and 10 give -3 to
		/// 13, width 16, so at 16:9 the half-height is 16 / (16/9) / 2 = 4.5, centred on x 5. Size
		/// and position then ease toward that goal with factor twice the frame time; with no
		/// eligible player nothing changes.
		/// </summary>
		protected virtual void FollowTargets()
		{
			if(followX || followY)
			{
				var camPos = new Vector2(transform.position.x, transform.position.y);
				float camZoom = cam.orthographicSize;
				float camMargin = 3;

				bool firstOne = true;
				Vector2 maxPos = Vector2.zero;
				Vector2 minPos = Vector2.zero;

				int count = 0;
				for(int i = 0; i < players.Length; i++)
				{
					if(players[i]!=null && players[i].playing && !players[i].dead)
					{
						Vector2 playerPos = players[i].GetCenter();

						// The first eligible player seeds both corners so min and max are not
						// anchored at the origin.
						if(firstOne)
						{
							firstOne = false;
							maxPos = new Vector2(playerPos.x, playerPos.y);
							minPos = new Vector2(playerPos.x, playerPos.y);
						}
						else
						{
							if(playerPos.x < minPos.x)
							{
								minPos.x = playerPos.x;
							}
							if(playerPos.y < minPos.y)
							{
								minPos.y = playerPos.y;
							}
							if(playerPos.x > maxPos.x)
							{
								maxPos.x = playerPos.x;
							}
							if(playerPos.y > maxPos.y)
							{
								maxPos.y = playerPos.y;
							}
						}

						count++;
					}
				}
				if(count > 0)
				{
					minPos.x -= camMargin;
					minPos.y -= camMargin;
					maxPos.x += camMargin;
					maxPos.y += camMargin;
					
					float playersWidth;
					float playersHeight;

					// An axis that is not followed keeps the current size, so Max only lets the
					// followed axis ask for more room.
					float zoomX = camZoom;
					float zoomY = camZoom;

					if(followX)
					{
						playersWidth = (maxPos.x - minPos.x);
						zoomX = (playersWidth / cam.aspect) / 2;
						camPos.x = (maxPos.x + minPos.x) / 2;
					}

					if(followY)
					{
						playersHeight = (maxPos.y - minPos.y);
						zoomY = playersHeight / 2;
						camPos.y = (maxPos.y + minPos.y) / 2;
					}

					camZoom = Mathf.Max(zoomX, zoomY);

					cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, camZoom, Time.deltaTime * 2);

					gameObject.ChangePosXY(
						Mathf.Lerp(transform.position.x, camPos.x, Time.deltaTime * 2),
						Mathf.Lerp(transform.position.y, camPos.y, Time.deltaTime * 2));

					BoundCamera();
				}
			}
		}

		/// <summary>
		/// Works in screen pixels: a new finger records the gap, and movement compares it with the
		/// previous gap. Spreading gives a negative value, which Pinch turns into a smaller size,
		/// zooming in; a gap going from 200 to 230 gives -30, clamped to -1, so the size drops by
		/// pinchStep.
		/// </summary>
		protected virtual bool CheckPinch(Camera cam, BaseCamera2D camLogic)
		{
			var pinch = 0f;
			if(Input.touchCount == 2)
			{
				var touch1 = Input.GetTouch(0);
				var touch2 = Input.GetTouch(1);

				if(touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
				{
					pinchDistance = Vector2.Distance(touch1.position, touch2.position);
				}
				else if(touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
				{
					float newPinchDistance = Vector2.Distance(touch1.position, touch2.position);						
					float deltaDistance = Mathf.Abs(newPinchDistance - pinchDistance);
					if(newPinchDistance > pinchDistance)
					{
						pinch = -deltaDistance;
					}
					else if(newPinchDistance < pinchDistance)
					{
						pinch = deltaDistance;
					}
					pinchDistance = newPinchDistance;
				}
			}

			if(pinch != 0)
			{
				Pinch(cam, camLogic, Mathf.Clamp(pinch, -1, 1));
				return true;
			}
			return false;
		}

		/// <summary>
		/// One touch or the left mouse button is tracked as one gesture. Movement past
		/// swipeTolerance, when swiping is allowed, is a swipe; otherwise past dragTolerance it is
		/// a drag. Each resets the start point so later frames measure only new movement, and a
		/// release that never moved is a tap.
		/// </summary>
		protected virtual bool CheckPress(Camera cam, BaseCamera2D camLogic)
		{
			if(Input.touchCount == 1 || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				var pos = Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
				var phaseBegan = Input.touchCount == 1 ? Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0);
				var phaseEnded = Input.touchCount == 1 ? Input.GetTouch(0).phase == TouchPhase.Ended : Input.GetMouseButtonUp(0);
				// The mouse uses -1, which never matches a touch id, so switching between mouse
				// and touch cancels the press.
				var newFingerId = Input.touchCount == 1 ? Input.GetTouch(0).fingerId : -1;

				if(phaseBegan)
				{
					dragFingerId = newFingerId;
					dragStartPos = pos;

					hasMoved = false;

					pressed = true;
				}

				if(pressed && dragFingerId != newFingerId)
				{
					pressed = false;
					return false;
				}

				var isSwiping = false;
				var dragDistance = Vector2.Distance(pos, dragStartPos);
				// Swipe is tested before drag, so when swiping is on, a jump of 50 pixels or more
				// counts as a swipe rather than a drag.
				var swiped = dragDistance >= camLogic.swipeTolerance && pressed && camLogic.canSwipe;
				if(swiped)
				{
					isSwiping = true;
					hasMoved = true;

					var swipe = pos - dragStartPos;

					Swipe(cam, camLogic, swipe);

					dragStartPos = pos;
					return true;
				}

				var dragged = dragDistance >= camLogic.dragTolerance;
				if(!isSwiping && dragged && pressed)
				{
					hasMoved = true;
					// Converting both points to world space makes the drag track the finger
					// one-to-one at any zoom.
					var dragDelta = cam.ScreenToWorldPoint((Vector3)pos) - cam.ScreenToWorldPoint((Vector3)dragStartPos);

					if(camLogic.canDrag)
					{
						Drag(cam, camLogic, (Vector2)dragDelta);
					}

					// The start point moves even when dragging is disabled, and hasMoved still
					// stops the release from counting as a tap.
					dragStartPos = pos;
					return true;
				}

				if(phaseEnded && !hasMoved && pressed)
				{
					pressed = false;
					pos = Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
					var ray = cam.ScreenPointToRay(pos);

					if(camLogic.canPress)
					{
						var hit = Physics2D.Raycast(ray.origin, ray.direction);
						Press(cam, camLogic, hit);
						return true;
					}
				}
			}
			else
			{
				pressed = false;
			}
			return false;
		}

		/// <summary>
		/// Clamping to one unit either way keeps a single frame from zooming by more than zoomStep.
		/// </summary>
		protected virtual bool CheckWheel(Camera cam, BaseCamera2D camLogic)
		{
			var value = Input.mouseScrollDelta.y;
			if(value != 0)
			{
				Wheel(cam, camLogic, Mathf.Clamp(value, -1, 1));
				return true;
			}
			return false;
		}

		protected virtual void Pinch(Camera cam, BaseCamera2D camLogic, float value)
		{
			camLogic.ZoomCamera(cam.orthographicSize + value * camLogic.pinchStep, 0.1f);
		}

		protected virtual void Wheel(Camera cam, BaseCamera2D camLogic, float value)
		{
			// A positive scroll subtracts from the size, zooming in, over a short 0.1-second
			// tween.
			camLogic.ZoomCamera(cam.orthographicSize - value * camLogic.zoomStep, 0.1f);
		}

		protected virtual void Drag(Camera cam, BaseCamera2D camLogic, Vector2 value)
		{
			// Subtracting the world delta moves the view against the finger so the content seems
			// dragged; the 0.01-second time makes MoveCamera's speed a hundred times the distance,
			// so the move lands almost at once.
			camLogic.MoveCamera((Vector2)cam.transform.position - value, 0.01f);				
		}

		protected virtual void Swipe(Camera cam, BaseCamera2D camLogic, Vector2 value)
		{
		}

		/// <summary>
		/// A tap only reaches objects with a BaseInputListener that accepts input; Press is then
		/// broadcast to that object and its children, with no error if nothing handles it.
		/// </summary>
		protected virtual void Press(Camera cam, BaseCamera2D camLogic, RaycastHit2D hit)
		{
			if(hit)
			{
				var listener = hit.transform.gameObject.GetComponent<BaseInputListener>();
				if(listener != null && listener.ShouldReactToInput())
				{
					hit.transform.gameObject.BroadcastMessage("Press", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
