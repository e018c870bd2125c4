/*
 * Offers the same kind of forwarding wrappers for 2D objects, returning Vector2 values and calling
 * the 2D-suffixed GameObject extensions for size, center, edges and color. Position and scale
 * changes call the ChangePos and ChangeScale extensions without the 2D suffix, and rotation is
 * offered only about z. It derives from MonoBehaviour directly, so it is not a BaseMonoBehaviour
 * and has no front or back members.
 */
using UnityEngine;

namespace Base
{
	public abstract class BaseMonoBehaviour2D : MonoBehaviour
	{
		public Vector2 GetSize()
		{
			return gameObject.GetSize2D();
		}
		public Vector2 GetCenter()
		{
			return gameObject.GetCenter2D();
		}
		public float GetCenterX()
		{
			return gameObject.GetCenter2DX();
		}
		public float GetCenterY()
		{
			return gameObject.GetCenter2DY();
		}
		public float GetLeft()
		{
			return gameObject.GetLeft2D();
		}
		public float GetRight()
		{
			return gameObject.GetRight2D();
		}
		public float GetBottom()
		{
			return gameObject.GetBottom2D();
		}
		public float GetTop()
		{
			return gameObject.GetTop2D();
		}
		
		/// <summary>
		/// The setters take only x and y and pass them to the 2D extensions.
		/// </summary>
		public void SetCenter(Vector2 center)
		{
			gameObject.SetCenter2D(center);
		}
		public void SetCenter(float x, float y)
		{
			gameObject.SetCenter2D(x, y);
		}
		public void SetCenterX(float x)
		{
			gameObject.SetCenter2DX(x);
		}
		public void SetCenterY(float y)
		{
			gameObject.SetCenter2DY(y);
		}
		public void SetLeft(float left)
		{
			gameObject.SetLeft2D(left);
		}
		public void SetRight(float right)
		{
			gameObject.SetRight2D(right);
		}
		public void SetBottom(float bottom)
		{
			gameObject.SetBottom2D(bottom);
		}
		public void SetTop(float top)
		{
			gameObject.SetTop2D(top);
		}
		
		/// <summary>
		/// Forwards to the same extension that the 3D base class uses.
		/// </summary>
		public void RemoveWithTransition(bool destroyIfNoTransition)
		{
			gameObject.RemoveWithTransition(destroyIfNoTransition);
		}
		
		public void ChangePosX(float x, bool add = false)
		{
			gameObject.ChangePosX(x, add);
		}
		public void ChangePosY(float y, bool add = false)
		{
			gameObject.ChangePosY(y, add);
		}
		public void ChangePosXY(Vector2 pos, bool add = false)
		{
			gameObject.ChangePosXY(pos, add);
		}
		public void ChangePosXY(float x, float y, bool add = false)
		{
			gameObject.ChangePosXY(x, y, add);
		}
		
		public void ChangeRotZ(float z, bool add = false)
		{
			gameObject.ChangeRotZ(z, add);
		}
		
		public void ChangeScaleX(float x, bool add = false)
		{
			gameObject.ChangeScaleX(x, add);
		}
		public void ChangeScaleY(float y, bool add = false)
		{
			gameObject.ChangeScaleY(y, add);
		}
		/// <summary>
		/// The cast to Vector3 sets z to 0 before the call, so (2, 3) reaches the extension as (2,
		/// 3, 0).
		/// </summary>
		public void ChangeScaleXY(Vector2 scale, bool add = false)
		{
			gameObject.ChangeScaleXY((Vector3)scale, add);
		}
		public void ChangeScaleXY(float x, float y, bool add = false)
		{
			gameObject.ChangeScaleXY(x, y, add);
		}
		
		public void ChangeColor(Color color)
		{
			gameObject.ChangeColor2D(color);
		}
		public void ChangeColorRGB(float r, float g, float b)
		{
			gameObject.ChangeColor2DRGB(r, g, b);
		}
		public void ChangeColorAlpha(float a, bool add = false)
		{
			gameObject.ChangeColor2DAlpha(a, add);
		}
		public Color GetColor()
		{
			return gameObject.GetColor2D();
		}
		public float GetColorAlpha()
		{
			return gameObject.GetColor2DAlha();
		}
	}
}
