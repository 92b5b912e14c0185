// Stand-in for UnityEngine.Color (RGBA float color struct).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>An RGBA color with float components in [0, 1].</summary>
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		#region Fields
		public float r;
		public float g;
		public float b;
		public float a;
		#endregion

		#region Construction
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
		#endregion

		#region Operators
		/// <summary>True when the squared distance of the four components is below 1e-10.</summary>
		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color x, Color y) { return !(x == y); }
		#endregion

		#region Object
		public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
		public override bool Equals(object other) { return other is Color && Equals((Color)other); }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		/// <summary>"RGBA(r, g, b, a)" with three decimals.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", EngineFormat.Float(r, "F3"), EngineFormat.Float(g, "F3"), EngineFormat.Float(b, "F3"), EngineFormat.Float(a, "F3"));
		}
		#endregion
	}
}
