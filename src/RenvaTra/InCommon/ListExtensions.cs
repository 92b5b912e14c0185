using System.Collections.Generic;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// Helpers on lists.
	/// </summary>
	public static class ListExtensions
	{
		#region Public methods

		/// <summary>
		/// A random element drawn with the engine's random numbers; default for an empty list.
		/// </summary>
		public static T Random<T> (this List<T> list)
		{
			if (list.Count == 0)
			{
				return default(T);
			}

			return list[UnityEngine.Random.Range (0, list.Count)];
		}

		#endregion
	}
}
