// Stand-in for UnityEngine.Rect (2D rectangle struct).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A rectangle from its corner (x, y) and its size.</summary>
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		#region Fields
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;
		#endregion

		#region Construction
		/// <summary>
		/// Unity's Rect also has constructors taking two Vector2 values or another Rect, and
		/// members such as center, size and Contains; this stub has only this constructor and the
		/// members below.
		/// </summary>
		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}
		#endregion

		#region Properties
		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		/// <summary>Lowest x; setting keeps xMax.</summary>
		public float xMin { get { return m_XMin; } set { float oldMax = xMax; m_XMin = value; m_Width = oldMax - m_XMin; } }
		/// <summary>Lowest y; setting keeps yMax.</summary>
		public float yMin { get { return m_YMin; } set { float oldMax = yMax; m_YMin = value; m_Height = oldMax - m_YMin; } }
		/// <summary>Highest x.</summary>
		public float xMax { get { return m_Width + m_XMin; } set { m_Width = value - m_XMin; } }
		/// <summary>Highest y.</summary>
		public float yMax { get { return m_Height + m_YMin; } set { m_Height = value - m_YMin; } }
		#endregion

		#region Object
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public bool Equals(Rect other) { return this == other; }
		public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0}, y:{1}, width:{2}, height:{3})", EngineFormat.Float(x, "F2"), EngineFormat.Float(y, "F2"), EngineFormat.Float(width, "F2"), EngineFormat.Float(height, "F2"));
		}
		#endregion
	}
}
