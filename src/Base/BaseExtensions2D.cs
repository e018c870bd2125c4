/*
 * 2D counterparts of the extension helpers, measuring a GameObject through its SpriteRenderer.
 * Geometry reads and moves need both the renderer and an assigned sprite; otherwise they fall back
 * to the transform position, as the MeshRenderer versions do. The Set* methods compute the offset
 * between a bounds feature and the pivot and move only X and/or Y through ChangePosX, ChangePosY
 * and ChangePosXY from BaseExtensions, leaving Z alone. Color methods need only the renderer and
 * edit its color directly.
 */
using UnityEngine;

namespace Base
{
	public static class BaseExtensions2D
	{
		//! Get the size of an object which has "SpriteRenderer" component.
		public static Vector2 GetSize2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			// A renderer without an assigned sprite is treated like a missing one, so the size is
			// (0,0).
			if (sprite != null && (sprite.sprite != null))
			{
				return new Vector2(sprite.bounds.size.x, sprite.bounds.size.y);
			}
			return Vector2.zero;
		}
		
		//! Get the center position of an object which has "SpriteRenderer" component.
		public static Vector2 GetCenter2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return new Vector2(sprite.bounds.center.x, sprite.bounds.center.y);
			}
			// The fallback drops Z and returns the pivot's X and Y.
			return new Vector2(g.transform.position.x, g.transform.position.y);
		}
		
		//! Get specific axis position of the center position of an object which has "SpriteRenderer" component.
		public static float GetCenter2DX(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return sprite.bounds.center.x;
			}
			return g.transform.position.x;
		}
		public static float GetCenter2DY(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return sprite.bounds.center.y;
			}
			return g.transform.position.y;
		}
		
		
		
		/// <summary>
		/// Without a sprite, Left and Right both return the pivot X, and Bottom and Top the pivot
		/// Y.
		/// </summary>
		public static float GetLeft2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return sprite.bounds.min.x;
			}
			return g.transform.position.x;
		}

		public static float GetRight2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return sprite.bounds.max.x;
			}
			return g.transform.position.x;
		}

		public static float GetBottom2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return sprite.bounds.min.y;
			}
			return g.transform.position.y;
		}

		public static float GetTop2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				return sprite.bounds.max.y;
			}
			return g.transform.position.y;
		}

		/// <summary>
		/// Color needs only the renderer, not a sprite; with no renderer the result is (0,0,0,0).
		/// </summary>
		public static Color GetColor2D(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				return sprite.color;
			}
			return new Color();
		}
		/// <summary>
		/// The renderer's alpha, or 0 without a renderer.
		/// </summary>
		public static float GetColor2DAlha(this GameObject g)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				return sprite.color.a;
			}
			return 0.0f;
		}
		
		
		public static void SetCenter2D(this GameObject g, Vector2 center)
		{
			SetCenter2D(g, center.x, center.y);
		}
		
		public static void SetCenter2D(this GameObject g, float x, float y)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				// Example: pivot (1,1) and sprite center (1,1.5) give an offset of (0,0.5), so
				// SetCenter2D(3,3) moves the pivot to (3,2.5); Z is untouched because ChangePosXY
				// keeps it.
				g.ChangePosXY(x - (sprite.bounds.center.x - g.transform.position.x), y - (sprite.bounds.center.y - g.transform.position.y));
			}
			else
			{
				g.ChangePosXY(x, y);
			}
		}
		
		public static void SetCenter2DX(this GameObject g, float x)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				g.ChangePosX(x - (sprite.bounds.center.x - g.transform.position.x));
			}
			else
			{
				g.ChangePosX(x);
			}
		}
		
		public static void SetCenter2DY(this GameObject g, float y)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				g.ChangePosY(y - (sprite.bounds.center.y - g.transform.position.y));
			}
			else
			{
				g.ChangePosY(y);
			}
		}

		
		public static void SetLeft2D(this GameObject g, float left)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				// Target minus the gap between bounds.min.x and the pivot, so the sprite's left
				// edge lands on the target.
				g.ChangePosX(left - (sprite.bounds.min.x - g.transform.position.x));
			}
			else
			{
				g.ChangePosX(left);
			}
		}
		
		public static void SetRight2D(this GameObject g, float right)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				g.ChangePosX(right - (sprite.bounds.max.x - g.transform.position.x));
			}
			else
			{
				g.ChangePosX(right);
			}
		}

		public static void SetBottom2D(this GameObject g, float bottom)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				g.ChangePosY(bottom - (sprite.bounds.min.y - g.transform.position.y));
			}
			else
			{
				g.ChangePosY(bottom);
			}
		}

		public static void SetTop2D(this GameObject g, float top)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				g.ChangePosY(top - (sprite.bounds.max.y - g.transform.position.y));
			}
			else
			{
				g.ChangePosY(top);
			}
		}

		public static void ChangeColor2D(this GameObject g, Color color)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				// Sets the renderer's color directly, with no material involved.
				sprite.color = color;
			}
		}
		
		public static void ChangeColor2DRGB(this GameObject o, float r, float g, float b) 
		{
		    SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				// o is the object and g the green channel; the current alpha is kept.
				sprite.color = new Color(r, g, b, sprite.color.a);
			}
		}
		
		public static void ChangeColor2DAlpha(this GameObject g, float a, bool add = false)
		{
		    SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				if (add)
				{
					// Not clamped; the sum can leave the 0..1 range.
					sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + a);
				}
				else
				{
					sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
				}
			}
		}
	}
}
