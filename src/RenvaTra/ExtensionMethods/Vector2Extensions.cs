using UnityEngine;

namespace RenvaTra.ExtensionMethods
{
	/// <summary>
	/// Helpers on Vector2.
	/// </summary>
	public static class Vector2Extensions
	{
		#region Public methods

		/// <summary>
		/// The vector turned counter-clockwise by the given degrees.
		/// </summary>
		public static Vector2 Rotate (this Vector2 v, float degrees)
		{
			float radians = degrees * Mathf.Deg2Rad;
			float sin = Mathf.Sin (radians);
			float cos = Mathf.Cos (radians);

			return new Vector2 (v.x * cos - v.y * sin, v.x * sin + v.y * cos);
		}

		#endregion
	}
}
