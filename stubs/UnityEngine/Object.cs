// Stands in for the Unity engine's objects; it is not the Unity engine. A destroyed Object
// compares equal to null and is false as a bool, as in Unity.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized]
		internal bool destroyed;

		public string name { get; set; }

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other is Object o)
				return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Acts at the end of the frame: a GameObject and its children leave the scene, a component
		/// leaves its object.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject || obj is Component)
			{
				World.pendingDestroy.Add(obj);
			}
			else if (!ReferenceEquals(obj, null))
			{
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			if (target is Component c)
				g = c.gameObject;
			if (g != null)
				g.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// Copies a GameObject with its children and components into the scene.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject g = original as GameObject;
			if (g == null)
				throw new ArgumentException("This stand-in copies GameObjects only.");
			return (T)(Object)World.Clone(g);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in Find<T>())
				return found;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return new List<T>(Find<T>()).ToArray();
		}

		private static IEnumerable<T> Find<T>() where T : Object
		{
			if (typeof(T) == typeof(GameObject))
			{
				foreach (GameObject g in World.objects.ToArray())
				{
					if (g.inScene && g.activeInHierarchy)
						yield return (T)(Object)g;
				}
			}
			else
			{
				foreach (Component c in World.components.ToArray())
				{
					if (c is T found && !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy)
						yield return found;
				}
			}
		}
	}
}
