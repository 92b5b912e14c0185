// Stand-in for UnityEngine.Vector2 (2D vector struct with the engine's semantics).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 2D vector; == compares approximately, ToString gives "(x.x, y.y)".</summary>
	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		#region Fields
		public float x;
		public float y;
		#endregion

		#region Construction
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }
		#endregion

		#region Properties
		/// <summary>Length of the vector.</summary>
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		/// <summary>Squared length of the vector.</summary>
		public float sqrMagnitude { get { return x * x + y * y; } }
		#endregion

		#region Static methods
		/// <summary>Interpolates with t clamped to [0, 1].</summary>
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		/// <summary>Distance between two points.</summary>
		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}
		#endregion

		#region Operators
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }

		/// <summary>True when the squared distance is below 1e-10, as the engine compares.</summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		#endregion

		#region Object
		public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
		public override bool Equals(object other) { return other is Vector2 && Equals((Vector2)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		/// <summary>"(x.x, y.y)": one decimal, rounded as the engine rounds (saved keys depend on it).</summary>
		public override string ToString()
		{
			return ToString("F1");
		}

		/// <summary>Each component with the given number format.</summary>
		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", EngineFormat.Float(x, format), EngineFormat.Float(y, format));
		}
		#endregion
	}
}
