// Stands in for the Unity engine's value types; it is not the Unity engine.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 2D vector of floats.</summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public static Vector2 one
		{
			get { return new Vector2(1f, 1f); }
		}

		public static Vector2 down
		{
			get { return new Vector2(0f, -1f); }
		}

		public float magnitude
		{
			get { return (float)System.Math.Sqrt((double)x * x + (double)y * y); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y; }
		}

		/// <summary>A copy with length 1, or zero when the length is tiny.</summary>
		public Vector2 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 delta = target - current;
			float dist = delta.magnitude;
			if (dist == 0f || dist <= maxDistanceDelta)
			{
				return target;
			}
			return current + delta / dist * maxDistanceDelta;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator -(Vector2 a)
		{
			return new Vector2(-a.x, -a.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator *(float d, Vector2 a)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator /(Vector2 a, float d)
		{
			return new Vector2(a.x / d, a.y / d);
		}

		/// <summary>Approximate equality: squared distance below 1e-10.</summary>
		public static bool operator ==(Vector2 a, Vector2 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Vector2))
			{
				return false;
			}
			Vector2 o = (Vector2)other;
			return x.Equals(o.x) && y.Equals(o.y);
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(x, y);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}
	}

	/// <summary>A 3D vector of floats.</summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0f;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 down
		{
			get { return new Vector3(0f, -1f, 0f); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1f, 0f, 0f); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0f, 0f, 1f); }
		}

		public float magnitude
		{
			get { return (float)System.Math.Sqrt((double)x * x + (double)y * y + (double)z * z); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		/// <summary>A copy with length 1, or zero when the length is tiny.</summary>
		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>Component-wise product.</summary>
		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		/// <summary>Approximate equality: squared distance below 1e-10.</summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Vector3))
			{
				return false;
			}
			Vector3 o = (Vector3)other;
			return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z);
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(x, y, z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>A rotation quaternion (x, y, z vector part, w scalar part).</summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		/// <summary>Degrees; Z is applied first, then X, then Y (q = qY * qX * qZ).</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (System.Math.PI / 360.0);
			double hy = y * (System.Math.PI / 360.0);
			double hz = z * (System.Math.PI / 360.0);
			double sx = System.Math.Sin(hx), cx = System.Math.Cos(hx);
			double sy = System.Math.Sin(hy), cy = System.Math.Cos(hy);
			double sz = System.Math.Sin(hz), cz = System.Math.Cos(hz);

			// qY * qX, then * qZ, expanded.
			double yxX = cy * sx;
			double yxY = sy * cx;
			double yxZ = -sy * sx;
			double yxW = cy * cx;

			return new Quaternion(
				(float)(yxX * cz + yxY * sz),
				(float)(yxY * cz - yxX * sz),
				(float)(yxW * sz + yxZ * cz),
				(float)(yxW * cz - yxZ * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>The Euler angles in degrees, each in [0, 360); inverse of Euler.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = System.Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
				if (n < 1e-12)
				{
					return Vector3.zero;
				}
				qx /= n;
				qy /= n;
				qz /= n;
				qw /= n;

				// Rotation matrix entries needed for R = Ry * Rx * Rz.
				double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
				double m02 = 2.0 * (qx * qz + qy * qw);
				double m10 = 2.0 * (qx * qy + qz * qw);
				double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				double m12 = 2.0 * (qy * qz - qx * qw);
				double m20 = 2.0 * (qx * qz - qy * qw);
				double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);

				double sinX = -m12;
				double ex, ey, ez;
				if (sinX >= 0.999999)
				{
					// Gimbal lock at x = +90: fold any Z into Y.
					ex = System.Math.PI / 2.0;
					ey = System.Math.Atan2(-m20, m00);
					ez = 0.0;
				}
				else if (sinX <= -0.999999)
				{
					// Gimbal lock at x = -90.
					ex = -System.Math.PI / 2.0;
					ey = System.Math.Atan2(-m20, m00);
					ez = 0.0;
				}
				else
				{
					ex = System.Math.Atan2(sinX, System.Math.Sqrt(m10 * m10 + m11 * m11));
					ey = System.Math.Atan2(m02, m22);
					ez = System.Math.Atan2(m10, m11);
				}

				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
			}
		}

		private static float WrapDegrees(double radians)
		{
			double d = radians * (180.0 / System.Math.PI);
			d %= 360.0;
			if (d < 0.0)
			{
				d += 360.0;
			}
			float f = (float)d;
			if (f >= 360f || f == 0f)
			{
				f = 0f;
			}
			return f;
		}

		/// <summary>Rotation of angleDegrees about axis (normalised here).</summary>
		public static Quaternion AngleAxis(float angleDegrees, Vector3 axis)
		{
			double ax = axis.x, ay = axis.y, az = axis.z;
			double len = System.Math.Sqrt(ax * ax + ay * ay + az * az);
			if (len < 1e-12)
			{
				return identity;
			}
			double half = angleDegrees * (System.Math.PI / 360.0);
			double s = System.Math.Sin(half) / len;
			return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)System.Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n <= 0f)
			{
				return new Quaternion(-q.x, -q.y, -q.z, q.w);
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		/// <summary>Hamilton product: applies b first, then a.</summary>
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// <summary>Rotates the vector by the quaternion.</summary>
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// t = 2 * (q.xyz x v); v' = v + w * t + q.xyz x t
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}

	/// <summary>An RGBA colour with float components.</summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f, 1f); }
		}

		public static Color green
		{
			get { return new Color(0f, 1f, 0f, 1f); }
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		/// <summary>Component-wise (incl. alpha) with t clamped to 0..1.</summary>
		public static Color Lerp(Color a, Color b, float t)
		{
			t = t < 0f ? 0f : (t > 1f ? 1f : t);
			return new Color(
				a.r + (b.r - a.r) * t,
				a.g + (b.g - a.g) * t,
				a.b + (b.b - a.b) * t,
				a.a + (b.a - a.a) * t);
		}

		/// <summary>Component-wise equality within 1e-5.</summary>
		public static bool operator ==(Color lhs, Color rhs)
		{
			// Each component may differ by up to 1e-5 here. Unity's Color equality instead
			// compares the squared length of the four-component difference with 1e-10, so colours
			// with every component 1e-5 apart (squared length 4e-10) count as equal in this stub
			// but not in Unity.
			return System.Math.Abs(lhs.r - rhs.r) <= 1e-5f
				&& System.Math.Abs(lhs.g - rhs.g) <= 1e-5f
				&& System.Math.Abs(lhs.b - rhs.b) <= 1e-5f
				&& System.Math.Abs(lhs.a - rhs.a) <= 1e-5f;
		}

		public static bool operator !=(Color lhs, Color rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Color))
			{
				return false;
			}
			Color o = (Color)other;
			return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(r, g, b, a);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	/// <summary>An axis-aligned box given by centre and size.</summary>
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_Center; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
		}
	}

	/// <summary>A 2D rectangle given by position and size; only the size is kept.</summary>
	public struct Rect
	{
		private float m_Width;
		private float m_Height;

		/// <summary>
		/// x and y are ignored in this stub, so only width and height can be read back, unlike
		/// Unity's Rect, which keeps the position too.
		/// </summary>
		public Rect(float x, float y, float width, float height)
		{
			m_Width = width;
			m_Height = height;
		}

		public float width
		{
			get { return m_Width; }
		}

		public float height
		{
			get { return m_Height; }
		}
	}

	/// <summary>A ray with an origin and a unit direction.</summary>
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
		}
	}

	/// <summary>Float maths helpers.</summary>
	public static class Mathf
	{
		public const float Deg2Rad = (float)(System.Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / System.Math.PI);

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static int FloorToInt(float f)
		{
			return (int)System.Math.Floor(f);
		}

		/// <summary>Rounds half to even, like System.Math.Round.</summary>
		public static int RoundToInt(float f)
		{
			return (int)System.Math.Round((double)f);
		}

		public static int CeilToInt(float f)
		{
			return (int)System.Math.Ceiling(f);
		}

		public static float Ceil(float f)
		{
			return (float)System.Math.Ceiling(f);
		}

		public static float Sin(float f)
		{
			return (float)System.Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)System.Math.Cos(f);
		}

		/// <summary>Angle in radians of the point (x, y).</summary>
		public static float Atan2(float y, float x)
		{
			return (float)System.Math.Atan2(y, x);
		}

		/// <summary>Linear interpolation with t clamped to 0..1.</summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp(t, 0f, 1f);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			float diff = target - current;
			if (System.Math.Abs(diff) <= maxDelta)
			{
				return target;
			}
			return current + System.Math.Sign(diff) * maxDelta;
		}

		/// <summary>t - floor(t / length) * length.</summary>
		public static float Repeat(float t, float length)
		{
			// This stub returns the raw result, unlike Unity, which clamps it to [0, length], so
			// float rounding can leave the value slightly outside that range.
			return t - (float)System.Math.Floor(t / length) * length;
		}
	}

	/// <summary>Random numbers from one shared, reseedable generator.</summary>
	public static class Random
	{
		private static System.Random s_Rng = new System.Random();

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return s_Rng.Next(0, 16777217) / 16777216f; }
		}

		/// <summary>An int in [minInclusive, maxExclusive); min when max &lt;= min.</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return s_Rng.Next(minInclusive, maxExclusive);
		}

		/// <summary>Replaces the generator with one seeded by seed, so runs repeat.</summary>
		internal static void InitState(int seed)
		{
			// The sequence comes from System.Random, so a given seed repeats runs here but does
			// not reproduce Unity's numbers. The method is internal in this stub, while Unity's
			// InitState is public.
			s_Rng = new System.Random(seed);
		}
	}
}
