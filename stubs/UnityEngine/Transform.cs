// Stands in for the Unity engine's transforms; it is not the Unity engine. World position,
// rotation and scale are composed from the parent's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized]
		internal Vector3 localPosition;
		[NonSerialized]
		internal Vector3 euler;
		[NonSerialized]
		internal Vector3 scale = Vector3.one;
		[NonSerialized]
		internal Transform parentTransform;
		[NonSerialized]
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// The world position, rotation and scale are kept.
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				scale = Divide(worldScale, value == null ? Vector3.one : value.lossyScale);
			}
		}

		internal Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(euler); }
			set { euler = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f)); }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// True for this transform itself and for any transform below the given one.
		/// </summary>
		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
			{
				if (t == other)
					return true;
			}
			return false;
		}

		/// <summary>
		/// relativeTo is ignored here, so the turn is always about the world axis. Unity turns
		/// about the local axis when given Space.Self.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(scale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), scale);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// <summary>
		/// Hands this transform's place, values and children to another (a RectTransform).
		/// </summary>
		internal void MoveTo(Transform other)
		{
			other.localPosition = localPosition;
			other.euler = euler;
			other.scale = scale;
			other.parentTransform = parentTransform;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(this)] = other;
			other.children = children;
			foreach (Transform child in children)
				child.parentTransform = other;
			children = new List<Transform>();
			parentTransform = null;
		}
	}

	/// <summary>
	/// Added to an object it becomes the object's transform.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Rect rect
		{
			// The rect is always centred on the local origin, as Unity's is only with the pivot in
			// the middle. This stub has no pivot or anchors.
			get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
		}
	}
}
