// Stands in for the Unity engine's cameras, renderers, animation, particles and text; it is not
// the Unity engine. Nothing is drawn: these keep the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A plain asset: the placeholder art has a name, a width and a height in world units.
	/// </summary>
	public class Sprite : Object
	{
		internal Vector2 size;

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			size = new Vector2(width, height);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material _material;
		[NonSerialized]
		private bool ownMaterial;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// The renderer's own Material, copied from a shared one on first use; white to start.
		/// </summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					_material = _material == null ? new Material() : new Material(_material);
					ownMaterial = true;
				}
				return _material;
			}
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>
		/// The sprite's size times the absolute world scale, around the object's position; an empty
		/// box without a sprite.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
					return new Bounds(transform.position, Vector3.zero);
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(sprite.size.x * Mathf.Abs(scale.x), sprite.size.y * Mathf.Abs(scale.y), 0f));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		/// <summary>
		/// A unit cube times the world scale, around the object's position.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// Nothing is drawn, so the points are not kept.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		private Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			integers.TryGetValue(name, out value);
			return value;
		}
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;

		/// <summary>
		/// No particles are simulated, so there are none to play, stop or clear.
		/// </summary>
		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Clear()
		{
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = Color.white;
	}

	/// <summary>
	/// An orthographic camera on a fixed 1280 x 720 pixel screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		public int pixelWidth
		{
			get { return 1280; }
		}

		public int pixelHeight
		{
			get { return 720; }
		}

		public float aspect
		{
			get { return (float)pixelWidth / pixelHeight; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			return new Vector3((position.x - c.x) / halfWidth * pixelWidth / 2f + pixelWidth / 2f, (position.y - c.y) / halfHeight * pixelHeight / 2f + pixelHeight / 2f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			return new Vector3(c.x + (position.x - pixelWidth / 2f) / (pixelWidth / 2f) * halfWidth, c.y + (position.y - pixelHeight / 2f) / (pixelHeight / 2f) * halfHeight, c.z + position.z);
		}

		/// <summary>
		/// A ray from the screen point on the camera's plane, looking into the scene.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}

	/// <summary>
	/// Only the editor draws gizmos; here nothing is drawn.
	/// </summary>
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
