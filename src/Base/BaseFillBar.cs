/*
 * Fill bar that shows a 0..1 value by scaling its own X, while its parent object is what gets
 * placed, turned to match the main camera each frame, shown, hidden and destroyed. Awake needs a
 * parent transform.
 */
using UnityEngine;

namespace Base
{
	public class BaseFillBar : BaseMonoBehaviour
	{
	    protected GameObject follow;
	    protected Vector3 followOffset;
		protected GameObject parent;
		
		protected float _percent = 1.0f;
		
		[HideInInspector]
		public float percent
		{
			get
			{
				return _percent;
			}
			set
			{
				_percent = value;
				UpdatePercent();
			}
		}
		
		protected virtual void Awake()
		{
			parent = transform.parent.gameObject;
		}
		
		protected virtual void UpdatePercent()
		{
			// Out-of-range values are clamped and stored, so percent = 1.5 reads back as 1.
			_percent = Mathf.Clamp(_percent, 0.0f, 1.0f);
		    transform.localScale = new Vector3(_percent, 1, 1);
		}
		
		protected virtual void UpdatePosition()
		{
		    if (follow != null)
		    {
				parent.transform.position = follow.transform.position + followOffset;
			}
		}
		
		public virtual void SetParent(GameObject g)
		{
			parent.transform.parent = g.transform;
		}
		
		public virtual void FollowObject(GameObject g, Vector3 offset)
		{
		    follow = g;
		    followOffset = offset;
		}
		
		protected virtual void Update()
		{
			UpdatePosition();
			parent.transform.localRotation = Camera.main.transform.localRotation;
		}
		
		public virtual void Show(bool s)
		{
			parent.SetActive(s);
			if (s)
			{
				UpdatePosition();
			}
		}
		
		public virtual void Delete()
		{
			Object.Destroy(parent);
		}
	}
}
