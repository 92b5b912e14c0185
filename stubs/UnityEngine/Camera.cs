// Stand-in for UnityEngine.Camera (no rendering: projection math at its transform on a 1280x720 screen).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Renders nothing; converts between world, viewport and screen points for an orthographic or
	/// perspective camera at its transform, looking along its forward (+z) axis.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		#region Settings
		/// <summary>Orthographic projection when true, perspective otherwise.</summary>
		public bool orthographic { get; set; }

		/// <summary>Half the view height in world units (orthographic).</summary>
		public float orthographicSize { get; set; } = 5f;

		/// <summary>Vertical field of view in degrees (perspective).</summary>
		public float fieldOfView { get; set; } = 60f;

		/// <summary>Render order; higher depth renders later.</summary>
		public float depth { get; set; }

		/// <summary>Layers the camera renders.</summary>
		public int cullingMask { get; set; } = -1;

		/// <summary>Normalised viewport rectangle on the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The viewport rectangle in pixels.</summary>
		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
		}

		/// <summary>Width over height of the pixel rectangle.</summary>
		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}
		#endregion

		#region Conversions
		/// <summary>Viewport (0..1, z = distance along forward) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>World to viewport (0..1, z = distance along forward).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAt(local.z);
			if (halfHeight == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		/// <summary>Screen pixels (z = distance along forward) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>World to screen pixels (z = distance along forward).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		/// <summary>Screen pixels to viewport.</summary>
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		/// <summary>Viewport to screen pixels.</summary>
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		float HalfHeightAt(float distance)
		{
			if (orthographic)
				return orthographicSize;
			return distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		#endregion
	}
}
