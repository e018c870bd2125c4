/*
 * Gives MonoBehaviour subclasses instance methods that read or change the bounds, position,
 * rotation, scale and color of their own GameObject. Each method forwards its arguments unchanged
 * to the GameObject extension method of the same name and returns its result, so all behaviour
 * lives in those extensions. The class holds no state, and its calls need no particular order.
 */
using UnityEngine;

namespace Base
{
	public abstract class BaseMonoBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Bounds getters: the values come from the matching GameObject extension, and none are
		/// computed or cached here.
		/// </summary>
		public Vector3 GetSize()
		{
			return gameObject.GetSize();
		}
		public Vector3 GetCenter()
		{
			return gameObject.GetCenter();
		}
		public float GetCenterX()
		{
			return gameObject.GetCenterX();
		}
		public float GetCenterY()
		{
			return gameObject.GetCenterY();
		}
		public float GetLeft()
		{
			return gameObject.GetLeft();
		}
		public float GetRight()
		{
			return gameObject.GetRight();
		}
		public float GetBottom()
		{
			return gameObject.GetBottom();
		}
		public float GetTop()
		{
			return gameObject.GetTop();
		}
		public float GetFront()
		{
			return gameObject.GetFront();
		}
		public float GetBack()
		{
			return gameObject.GetBack();
		}
		
		/// <summary>
		/// These setters place the object by its center or by one edge, and each passes a single
		/// coordinate or vector straight through.
		/// </summary>
		public void SetCenter(Vector3 center)
		{
			gameObject.SetCenter(center);
		}
		public void SetCenter(float x, float y, float z)
		{
			gameObject.SetCenter(x, y, z);
		}
		public void SetCenterX(float x)
		{
			gameObject.SetCenterX(x);
		}
		public void SetCenterY(float y)
		{
			gameObject.SetCenterY(y);
		}
		public void SetCenterZ(float z)
		{
			gameObject.SetCenterZ(z);
		}
		public void SetLeft(float left)
		{
			gameObject.SetLeft(left);
		}
		public void SetRight(float right)
		{
			gameObject.SetRight(right);
		}
		public void SetBottom(float bottom)
		{
			gameObject.SetBottom(bottom);
		}
		public void SetTop(float top)
		{
			gameObject.SetTop(top);
		}
		public void SetFront(float front)
		{
			gameObject.SetFront(front);
		}
		public void SetBack(float back)
		{
			gameObject.SetBack(back);
		}
		
		/// <summary>
		/// The destroyIfNoTransition flag is forwarded as it is, and the GameObject extension
		/// handles it.
		/// </summary>
		public void RemoveWithTransition(bool destroyIfNoTransition)
		{
			gameObject.RemoveWithTransition(destroyIfNoTransition);
		}
		
		/// <summary>
		/// The position, rotation and scale changers forward both the value and the add flag, which
		/// defaults to false, to the extension of the same name.
		/// </summary>
		public void ChangePosX(float x, bool add = false)
		{
			gameObject.ChangePosX(x, add);
		}
		public void ChangePosY(float y, bool add = false)
		{
			gameObject.ChangePosY(y, add);
		}
		public void ChangePosZ(float z, bool add = false)
		{
			gameObject.ChangePosZ(z, add);
		}
		public void ChangePos(Vector3 pos, bool add = false)
		{
			gameObject.ChangePos(pos, add);
		}
		public void ChangePos(float x, float y, float z, bool add = false)
		{
			gameObject.ChangePos(x, y, z, add);
		}
		
		public void ChangeRotX(float x, bool add = false)
		{
			gameObject.ChangeRotX(x, add);
		}
		public void ChangeRotY(float y, bool add = false)
		{
			gameObject.ChangeRotY(y, add);
		}
		public void ChangeRotZ(float z, bool add = false)
		{
			gameObject.ChangeRotZ(z, add);
		}
		public void ChangeRot(Vector3 rot, bool add = false)
		{
			gameObject.ChangeRot(rot, add);
		}
		public void ChangeRot(float x, float y, float z, bool add = false)
		{
			gameObject.ChangeRot(x, y, z, add);
		}
		
		public void ChangeScaleX(float x, bool add = false)
		{
			gameObject.ChangeScaleX(x, add);
		}
		public void ChangeScaleY(float y, bool add = false)
		{
			gameObject.ChangeScaleY(y, add);
		}
		public void ChangeScaleZ(float z, bool add = false)
		{
			gameObject.ChangeScaleZ(z, add);
		}
		public void ChangeScale(Vector3 scale, bool add = false)
		{
			gameObject.ChangeScale(scale, add);
		}
		public void ChangeScale(float x, float y, float z, bool add = false)
		{
			gameObject.ChangeScale(x, y, z, add);
		}
		
		/// <summary>
		/// The color changers and getters call the extension methods without a 2D suffix, while
		/// BaseMonoBehaviour2D calls the 2D variants.
		/// </summary>
		public void ChangeColor(Color color)
		{
			gameObject.ChangeColor(color);
		}
		public void ChangeColorRGB(float r, float g, float b)
		{
			gameObject.ChangeColorRGB(r, g, b);
		}
		public void ChangeColorAlpha(float a, bool add = false)
		{
			gameObject.ChangeColorAlpha(a, add);
		}
		public Color GetColor()
		{
			return gameObject.GetColor();
		}
		public float GetColorAlpha()
		{
			return gameObject.GetColorAlpha();
		}
	}
}
