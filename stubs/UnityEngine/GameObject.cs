// Stands in for the Unity engine's GameObject; it is not the Unity engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool keepOnLoad;
		private bool _activeSelf = true;

		public Transform transform { get; internal set; }
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			World.objects.Add(this);
			transform = new Transform();
			World.Attach(this, transform);
		}

		/// <summary>
		/// In the scene: not destroyed and not part of a prefab held out of it.
		/// </summary>
		internal bool inScene
		{
			get
			{
				if (destroyed)
					return false;
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.gameObject.isPrefab)
						return false;
				}
				return true;
			}
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (!inScene || wasActive == activeInHierarchy)
				return;
			ChangeActive(value);
		}

		/// <summary>
		/// Sends OnEnable (Awake first) or OnDisable down every branch that follows this object's
		/// activity.
		/// </summary>
		private void ChangeActive(bool value)
		{
			foreach (Component c in components.ToArray())
			{
				if (value)
					World.Wake(c);
				else
					World.Sleep(c);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject._activeSelf)
					child.gameObject.ChangeActive(value);
			}
		}

		/// <summary>
		/// This object and every object below it, parents first.
		/// </summary>
		internal List<GameObject> Hierarchy()
		{
			List<GameObject> list = new List<GameObject>();
			AddHierarchy(list);
			return list;
		}

		private void AddHierarchy(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in transform.children)
				child.gameObject.AddHierarchy(list);
		}

		public T AddComponent<T>() where T : Component
		{
			if (typeof(T) == typeof(RectTransform))
			{
				RectTransform rect = new RectTransform();
				transform.MoveTo(rect);
				components.Remove(transform);
				World.components.Remove(transform);
				transform = rect;
				World.Attach(this, rect);
				return (T)(Component)rect;
			}
			T component = (T)Activator.CreateInstance(typeof(T));
			World.Attach(this, component);
			World.Arrive(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found)
					return found;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>
		/// Includes this object; objects that are not active in the hierarchy are skipped.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Hierarchy())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components)
				{
					if (c is T found)
						list.Add(found);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Calls the method on every script of this object and its active children.
		/// </summary>
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			foreach (GameObject g in Hierarchy())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
					World.Send(c, methodName, null);
			}
		}
	}
}
