// Stands in for the Unity engine's components and scripts; it is not the Unity engine.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized]
		internal GameObject owner;
		[NonSerialized]
		internal bool awoken;
		[NonSerialized]
		internal bool started;
		[NonSerialized]
		internal bool pending;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public string tag
		{
			get { return owner.tag; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		/// <summary>
		/// Off stops Start and Update; a change sends OnEnable or OnDisable to a woken script.
		/// </summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (awoken && owner.inScene && owner.activeInHierarchy)
					World.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	/// <summary>
	/// A coroutine started by a script; yielding it waits until it ends.
	/// </summary>
	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal int lastFrame;

		internal void Advance()
		{
			lastFrame = Time.frameCount;
			if (!routine.MoveNext())
				done = true;
		}

		/// <summary>
		/// A routine waits on a Coroutine it yielded until that one ends, else one frame.
		/// </summary>
		internal bool Waiting()
		{
			Coroutine inner = routine.Current as Coroutine;
			return lastFrame == Time.frameCount || (inner != null && !inner.done);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			return StartCoroutine((IEnumerator)World.Call(this, methodName, args), methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { routine = routine, owner = this, methodName = methodName };
			World.coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		/// <summary>
		/// Stops the routines this script started under that method name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in World.coroutines)
			{
				if (coroutine.owner == this && coroutine.methodName == methodName)
					coroutine.done = true;
			}
		}
	}
}
