// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and PolygonCollider2D (plain axis-aligned bounds).
using System;

namespace UnityEngine
{
	/// <summary>An axis-aligned world box used by the stand-in physics.</summary>
	internal struct Box2D
	{
		public float minX, minY, maxX, maxY;

		public Box2D(float minX, float minY, float maxX, float maxY)
		{
			this.minX = minX; this.minY = minY; this.maxX = maxX; this.maxY = maxY;
		}

		/// <summary>Lower bound on the axis (0 = x, 1 = y).</summary>
		public float Min(int axis) { return axis == 0 ? minX : minY; }

		/// <summary>Upper bound on the axis (0 = x, 1 = y).</summary>
		public float Max(int axis) { return axis == 0 ? maxX : maxY; }

		/// <summary>Length of the shared span with another box on the axis (negative when apart).</summary>
		public float Overlap(Box2D other, int axis)
		{
			return Math.Min(Max(axis), other.Max(axis)) - Math.Max(Min(axis), other.Min(axis));
		}
	}

	/// <summary>
	/// A 2D collider: an axis-aligned box in world space built from the transform's position, the offset and the scale.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		#region properties

		/// <summary>A trigger only reports overlaps; it never stops a body.</summary>
		public bool isTrigger { get; set; }

		/// <summary>Local centre of the shape, relative to the transform.</summary>
		public Vector2 offset { get; set; }

		/// <summary>World-space bounds (rotation ignored).</summary>
		public Bounds bounds
		{
			get
			{
				Box2D box = GetBox();
				Vector3 center = new Vector3((box.minX + box.maxX) * 0.5f, (box.minY + box.maxY) * 0.5f, transform.position.z);
				return new Bounds(center, new Vector3(box.maxX - box.minX, box.maxY - box.minY, 0f));
			}
		}

		/// <summary>The Rigidbody2D on this object or the nearest parent, else null.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		#endregion
		#region shape

		/// <summary>World-space box: the transform's position plus the offset and the shape, scaled by the hierarchy's scale.</summary>
		internal Box2D GetBox()
		{
			Vector2 scale = LossyScale(transform);
			Vector2 min = LocalMin();
			Vector2 max = LocalMax();
			Vector3 pos = transform.position;
			float x0 = pos.x + (offset.x + min.x) * scale.x, x1 = pos.x + (offset.x + max.x) * scale.x;
			float y0 = pos.y + (offset.y + min.y) * scale.y, y1 = pos.y + (offset.y + max.y) * scale.y;
			return new Box2D(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
		}

		/// <summary>Lower-left corner of the shape around the offset, unscaled.</summary>
		internal virtual Vector2 LocalMin()
		{
			return new Vector2(-0.5f, -0.5f);
		}

		/// <summary>Upper-right corner of the shape around the offset, unscaled.</summary>
		internal virtual Vector2 LocalMax()
		{
			return new Vector2(0.5f, 0.5f);
		}

		/// <summary>Product of the local scales up the hierarchy.</summary>
		private static Vector2 LossyScale(Transform t)
		{
			float x = 1f, y = 1f;
			for (; t != null; t = t.parent)
			{
				x *= t.localScale.x;
				y *= t.localScale.y;
			}
			return new Vector2(x, y);
		}

		#endregion
	}

	/// <summary>A box collider of the given size (default 1 x 1).</summary>
	public sealed class BoxCollider2D : Collider2D
	{
		/// <summary>Full width and height of the box, before scaling.</summary>
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 LocalMin()
		{
			return new Vector2(-size.x * 0.5f, -size.y * 0.5f);
		}

		internal override Vector2 LocalMax()
		{
			return new Vector2(size.x * 0.5f, size.y * 0.5f);
		}
	}

	/// <summary>A circle collider; physics uses the box around the circle.</summary>
	public sealed class CircleCollider2D : Collider2D
	{
		/// <summary>Radius before scaling.</summary>
		public float radius { get; set; } = 0.5f;

		internal override Vector2 LocalMin()
		{
			return new Vector2(-radius, -radius);
		}

		internal override Vector2 LocalMax()
		{
			return new Vector2(radius, radius);
		}
	}

	/// <summary>A polygon collider; physics uses the box around the points.</summary>
	public sealed class PolygonCollider2D : Collider2D
	{
		/// <summary>Corner points, local to the offset.</summary>
		public Vector2[] points { get; set; } =
			{ new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		internal override Vector2 LocalMin()
		{
			Vector2 min = points.Length > 0 ? points[0] : Vector2.zero;
			foreach (Vector2 p in points)
			{
				min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
			}
			return min;
		}

		internal override Vector2 LocalMax()
		{
			Vector2 max = points.Length > 0 ? points[0] : Vector2.zero;
			foreach (Vector2 p in points)
			{
				max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
			}
			return max;
		}
	}
}
