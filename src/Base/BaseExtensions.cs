/*
 * Extension methods that read and move a GameObject by the world-space bounds of its MeshRenderer,
 * falling back to the transform position when no MeshRenderer is attached. Each Set* method
 * measures the gap between the chosen bounds feature and the pivot, then passes the corrected
 * coordinate to a ChangePos* method, which writes transform.position. Rotation and scale helpers
 * write local Euler angles and local scale, and every Change* method with an add flag either
 * offsets the current value or replaces it. Color helpers edit the renderer's material, and the
 * transition helpers start the first available in or out transition among three component types
 * and return how long it will take.
 */
using UnityEngine;

namespace Base
{
	public static class BaseExtensions
	{
		//! Get the size of the object.
		public static Vector3 GetSize(this GameObject g)
		{
		    // Renderer.bounds is a world-space axis-aligned box, so a rotated object reports the
		    // box that encloses it, not its own unrotated extents.
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// bounds.size is the full width, height and depth of the box, not half extents.
				return new Vector3(render.bounds.size.x, render.bounds.size.y, render.bounds.size.z);
			}
			// With no MeshRenderer the size is zero; Vector2.zero converts implicitly to a Vector3
			// with z = 0.
			return Vector2.zero;
		}
		
		//! Get the center position of the object.
		public static Vector3 GetCenter(this GameObject g)
		{
		    // Without a MeshRenderer the pivot (transform position) stands in for the center.
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return new Vector3(render.bounds.center.x, render.bounds.center.y, render.bounds.center.z);
			}
			return new Vector3(g.transform.position.x, g.transform.position.y, g.transform.position.z);
		}
		
		//! Get specific axis position of the center position of the object.
		public static float GetCenterX(this GameObject g)
		{
		    // Same rule as GetCenter, one axis at a time.
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.center.x;
			}
			return g.transform.position.x;
		}
		public static float GetCenterY(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.center.y;
			}
			return g.transform.position.y;
		}
		public static float GetCenterZ(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.center.z;
			}
			return g.transform.position.z;
		}

		
		/// <summary>
		/// The edge getters read bounds.min or bounds.max on one axis; without a MeshRenderer every
		/// edge collapses to the pivot coordinate, so Left equals Right and Bottom equals Top.
		/// </summary>
		public static float GetLeft(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.min.x;
			}
			return g.transform.position.x;
		}

		public static float GetRight(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.max.x;
			}
			return g.transform.position.x;
		}

		public static float GetBottom(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.min.y;
			}
			return g.transform.position.y;
		}

		public static float GetTop(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.max.y;
			}
			return g.transform.position.y;
		}
		
		/// <summary>
		/// Front is the smaller Z (bounds.min.z) and Back the larger (bounds.max.z).
		/// </summary>
		public static float GetFront(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.min.z;
			}
			return g.transform.position.z;
		}

		public static float GetBack(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.bounds.max.z;
			}
			return g.transform.position.z;
		}

		/// <summary>
		/// Without a MeshRenderer the result is new Color(), which is (0,0,0,0), the same value a
		/// fully transparent black material would give.
		/// </summary>
		public static Color GetColor(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.material.color;
			}
			return new Color();
		}
		
		public static float GetColorAlpha(this GameObject g)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				return render.material.color.a;
			}
			// Returns 0 when there is no MeshRenderer.
			return 0.0f;
		}
		
		public static void SetCenter(this GameObject g, Vector3 center)
		{
			SetCenter(g, center.x, center.y, center.z);
		}
		
		public static void SetCenter(this GameObject g, float x, float y, float z)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// Subtracting the center-to-pivot offset moves the pivot so the bounds center
				// lands on the target; e.g. pivot (0,0,0) with center (0,1,0), SetCenter(5,5,5)
				// sets position (5,4,5).
				ChangePos(g, x - (render.bounds.center.x - g.transform.position.x), y - (render.bounds.center.y - g.transform.position.y), z - (render.bounds.center.z - g.transform.position.z));
			}
			else
			{
				// With no renderer the pivot itself is treated as the center.
				ChangePos(g, x, y, z);
			}
		}
		
		public static void SetCenterX(this GameObject g, float x)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// Single-axis form of SetCenter; the other two axes are not touched.
				ChangePosX(g, x - (render.bounds.center.x - g.transform.position.x));
			}
			else
			{
				ChangePosX(g, x);
			}
		}

		public static void SetCenterY(this GameObject g, float y)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				ChangePosY(g, y - (render.bounds.center.y - g.transform.position.y));
			}
			else
			{
				ChangePosY(g, y);
			}
		}

		public static void SetCenterZ(this GameObject g, float z)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				ChangePosZ(g, z - (render.bounds.center.z - g.transform.position.z));
			}
			else
			{
				ChangePosZ(g, z);
			}
		}
		
		public static void SetLeft(this GameObject g, float left)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// Pivot at x=2 with bounds.min.x=1.5 gives an offset of -0.5, so SetLeft(4) sets x
				// to 4.5 and the left edge ends at 4, since the bounds move together with the
				// transform.
				ChangePosX(g, left - (render.bounds.min.x - g.transform.position.x));
			}
			else
			{
				ChangePosX(g, left);
			}
		}
		
		public static void SetRight(this GameObject g, float right)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// With the same pivot and bounds.max.x=2.5, SetRight(4) sets x to 3.5 so the right
				// edge ends at 4.
				ChangePosX(g, right - (render.bounds.max.x - g.transform.position.x));
			}
			else
			{
				ChangePosX(g, right);
			}
		}

		public static void SetBottom(this GameObject g, float bottom)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				ChangePosY(g, bottom - (render.bounds.min.y - g.transform.position.y));
			}
			else
			{
				ChangePosY(g, bottom);
			}
		}

		public static void SetTop(this GameObject g, float top)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// Top aligns bounds.max.y and Bottom bounds.min.y, with the same offset rule as on
				// X.
				ChangePosY(g, top - (render.bounds.max.y - g.transform.position.y));
			}
			else
			{
				ChangePosY(g, top);
			}
		}
		
		public static void SetFront(this GameObject g, float front)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// Front and Back use bounds.min.z and bounds.max.z the same way.
				ChangePosZ(g, front - (render.bounds.min.z - g.transform.position.z));
			}
			else
			{
				ChangePosZ(g, front);
			}
		}

		public static void SetBack(this GameObject g, float back)
		{
		    MeshRenderer render = g.GetComponent<MeshRenderer>();
			if (render != null)
			{
				ChangePosZ(g, back - (render.bounds.max.z - g.transform.position.z));
			}
			else
			{
				ChangePosZ(g, back);
			}
		}
		
		//! Change a specific position of the object.
		public static void ChangePosX(this GameObject g, float x, bool add = false)
		{
			// add=true offsets the current world position by x, otherwise x replaces it; the whole
			// Vector3 is rebuilt and reassigned because transform.position returns a struct copy
			// whose fields can't be set in place.
			if (add)
			{
				g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y, g.transform.position.z);
			}
			else
			{
				g.transform.position = new Vector3(x, g.transform.position.y, g.transform.position.z);
			}
		}

		public static void ChangePosY(this GameObject g, float y, bool add = false)
		{
			if (add)
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y + y, g.transform.position.z);
			}
			else
			{
				g.transform.position = new Vector3(g.transform.position.x, y, g.transform.position.z);
			}
		}
		
		public static void ChangePosZ(this GameObject g, float z, bool add = false)
		{
			if (add)
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, g.transform.position.z + z);
			}
			else
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, z);
			}
		}
		
		//! Change a pair of position of the object.
		public static void ChangePosXY(this GameObject g, Vector2 pos, bool add = false)
		{
			ChangePosXY(g, pos.x, pos.y, add);
		}
		
		public static void ChangePosXY(this GameObject g, float x, float y, bool add = false)
		{
			// Only X and Y change; Z keeps its current value in both modes.
			if (add)
			{
				g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z);
			}
			else
			{
				g.transform.position = new Vector3(x, y, g.transform.position.z);
			}
		}
		
		//! Change all three position of the object.
		public static void ChangePos(this GameObject g, Vector3 pos, bool add = false)
		{
			ChangePos(g, pos.x, pos.y, pos.z, add);
		}
		
		public static void ChangePos(this GameObject g, float x, float y, float z, bool add = false)
		{
			// In add mode the arguments are a delta; e.g. position (1,2,3) with (1,1,1) becomes
			// (2,3,4).
			if (add)
			{
				g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z + z);
			}
			else
			{
				g.transform.position = new Vector3(x, y, z);
			}
		}
		
		//! Change a specific rotation of the object.
		public static void ChangeRotX(this GameObject g, float x, bool add = false)
		{
			// Rotation works on localEulerAngles in degrees, relative to the parent, unlike the
			// position helpers which use world position.
			if (add)
			{
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x + x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z);
			}
			else
			{
				g.transform.localEulerAngles = new Vector3(x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z);
			}
		}
		
		public static void ChangeRotY(this GameObject g, float y, bool add = false)
		{
			if (add)
			{
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y + y, g.transform.localEulerAngles.z);
			}
			else
			{
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, y, g.transform.localEulerAngles.z);
			}
		}
		
		public static void ChangeRotZ(this GameObject g, float z, bool add = false)
		{
			if (add)
			{
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + z);
			}
			else
			{
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, z);
			}
		}
		
		//! Change all three rotation of the object.
		public static void ChangeRot(this GameObject g, Vector3 rot, bool add = false)
		{
			ChangeRot(g, rot.x, rot.y, rot.z, add);
		}
		
		public static void ChangeRot(this GameObject g, float x, float y, float z, bool add = false)
		{
			if (add)
			{
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x + x, g.transform.localEulerAngles.y + y, g.transform.localEulerAngles.z + z);
			}
			else
			{
				g.transform.localEulerAngles = new Vector3(x, y, z);
			}
		}

		//! Change a specific scale of the object.
		public static void ChangeScaleX(this GameObject g, float x, bool add = false)
		{
			// Scale is local scale and add mode sums rather than multiplies: ChangeScaleX(0.5f,
			// true) on a scale of 1 gives 1.5.
			if (add)
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x + x, g.transform.localScale.y, g.transform.localScale.z);
			}
			else
			{
				g.transform.localScale = new Vector3(x, g.transform.localScale.y, g.transform.localScale.z);
			}
		}
		
		public static void ChangeScaleY(this GameObject g, float y, bool add = false)
		{
			if (add)
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y + y, g.transform.localScale.z);
			}
			else
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x, y, g.transform.localScale.z);
			}
		}
		
		public static void ChangeScaleZ(this GameObject g, float z, bool add = false)
		{
			if (add)
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, g.transform.localScale.z + z);
			}
			else
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, z);
			}
		}
		
		//! Change a pair of scale of the object.
		public static void ChangeScaleXY(this GameObject g, Vector3 scale, bool add = false)
		{
			// Takes a Vector3 but uses only its x and y; the argument's z is ignored and the
			// object's Z scale is kept.
			ChangeScaleXY(g, scale.x, scale.y, add);
		}
		
		public static void ChangeScaleXY(this GameObject g, float x, float y, bool add = false)
		{
			if (add)
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x + x, g.transform.localScale.y + y, g.transform.localScale.z);
			}
			else
			{
				g.transform.localScale = new Vector3(x, y, g.transform.localScale.z);
			}
		}
		
		//! Change all three scale of the object.
		public static void ChangeScale(this GameObject g, Vector3 scale, bool add = false)
		{
			ChangeScale(g, scale.x, scale.y, scale.z, add);
		}
		
		public static void ChangeScale(this GameObject g, float x, float y, float z, bool add = false)
		{
			// With add=false the factors are set outright, so passing 0 on an axis flattens the
			// object on that axis.
			if (add)
			{
				g.transform.localScale = new Vector3(g.transform.localScale.x + x, g.transform.localScale.y + y, g.transform.localScale.z + z);
			}
			else
			{
				g.transform.localScale = new Vector3(x, y, z);
			}
		}
		
		//! Change a color of the object.
		public static void ChangeColor(this GameObject g, Color color)
		{
		    // Does nothing when there is no MeshRenderer.
		    MeshRenderer r = g.GetComponent<MeshRenderer>();
			if (r != null)
			{
				r.material.color = color;
			}
		}

		public static void ChangeColorRGB(this GameObject o, float r, float g, float b) 
		{
		    MeshRenderer render = o.GetComponent<MeshRenderer>();
			if (render != null)
			{
				// Here g is the green channel and o the object; the material's current alpha is
				// kept.
				render.material.color = new Color(r, g, b, render.material.color.a);
			}
		}
		
		//! Change a alpha color of the object.
		public static void ChangeColorAlpha(this GameObject g, float a, bool add = false)
		{
		    MeshRenderer r = g.GetComponent<MeshRenderer>();
			if (r != null)
			{
				// Alpha isn't clamped here, so repeated add calls can push it past 1 or below 0.
				if (add)
				{
					r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, r.material.color.a + a);
				}
				else
				{
					r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, a);
				}
			}
		}

		//! Add or remove object, and fire add/remove transition manually if the object has a transition component
		public static float AddWithTransition(this GameObject g)
		{
			// Checked in order BaseTransition, BaseTransitionUI, BaseTransition2D; only the first
			// one with transitionInAvailable is started, even if the object carries more than one.
			BaseTransition transition = g.GetComponent<BaseTransition>();
			if (transition != null && transition.transitionInAvailable)
			{
				transition.StartTransitionIn();
				// Returns wait plus duration so the caller knows when the transition ends, e.g.
				// 0.2 wait and 0.5 time give 0.7.
				return transition.transitionInWait + transition.transitionInTime;
			}
			
			BaseTransitionUI transitionUI = g.GetComponent<BaseTransitionUI>();
			if (transitionUI != null && transitionUI.transitionInAvailable)
			{
				transitionUI.StartTransitionIn();
				return transitionUI.transitionInWait + transitionUI.transitionInTime;
			}
			
			BaseTransition2D transition2d = g.GetComponent<BaseTransition2D>();
			if (transition2d != null && transition2d.transitionInAvailable)
			{
				transition2d.StartTransitionIn();
				return transition2d.transitionInWait + transition2d.transitionInTime;
			}
			
			// 0 means no transition was started and the object is left as it is.
			return 0.0f;
		}
		
		public static float RemoveWithTransition(this GameObject g, bool destroyIfNoTransition)
		{
			BaseTransition transition = g.GetComponent<BaseTransition>();
			if (transition != null && transition.transitionOutAvailable)
			{
				// The destroy flag is set before the transition is started, so it is already in
				// place when the out transition begins.
				transition.transitionOutDestroy = true;
				transition.StartTransitionOut();
				return transition.transitionOutWait + transition.transitionOutTime;
			}
			
			// UI and 2D transitions are tried only if no BaseTransition handled the removal.
			BaseTransitionUI transitionUI = g.GetComponent<BaseTransitionUI>();
			if (transitionUI != null && transitionUI.transitionOutAvailable)
			{
				transitionUI.transitionOutDestroy = true;
				transitionUI.StartTransitionOut();
				return transitionUI.transitionOutWait + transitionUI.transitionOutTime;
			}
			
			BaseTransition2D transition2d = g.GetComponent<BaseTransition2D>();
			if (transition2d != null && transition2d.transitionOutAvailable)
			{
				transition2d.transitionOutDestroy = true;
				transition2d.StartTransitionOut();
				return transition2d.transitionOutWait + transition2d.transitionOutTime;
			}
			
			// With no out transition available, the object is handed to Object.Destroy only when
			// the caller asked for it; otherwise it stays, and 0 is returned either way.
			if (destroyIfNoTransition)
			{
				Object.Destroy(g);
			}
			return 0.0f;
		}
	}
}
