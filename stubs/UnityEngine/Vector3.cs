// Stand-in for UnityEngine.Vector3 (3D vector struct with the engine's semantics).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 3D vector; == compares approximately, ToString gives "(x.x, y.y, z.z)".</summary>
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		#region Fields
		public float x;
		public float y;
		public float z;
		#endregion

		#region Construction
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Unity's Vector3 also has back, normalized, Dot, Cross, Distance and more; this stub has
		/// only the members below, so code that uses the others does not compile against it.
		/// </summary>
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		#endregion

		#region Properties
		/// <summary>Length of the vector.</summary>
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		/// <summary>Squared length of the vector.</summary>
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		#endregion

		#region Static methods
		/// <summary>Interpolates with t clamped to [0, 1].</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>Component-wise product.</summary>
		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		/// <summary>Component-wise minimum.</summary>
		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		/// <summary>Component-wise maximum.</summary>
		public static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}
		#endregion

		#region Operators
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		/// <summary>True when the squared distance is below 1e-10, as the engine compares.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		#endregion

		#region Object
		public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
		public override bool Equals(object other) { return other is Vector3 && Equals((Vector3)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		/// <summary>"(x.x, y.y, z.z)": one decimal, rounded as the engine rounds.</summary>
		public override string ToString()
		{
			return ToString("F1");
		}

		/// <summary>Each component with the given number format.</summary>
		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", EngineFormat.Float(x, format), EngineFormat.Float(y, format), EngineFormat.Float(z, format));
		}
		#endregion
	}
}
