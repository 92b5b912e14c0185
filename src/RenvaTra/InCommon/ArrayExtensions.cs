using System;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// List-like helpers on arrays.
	/// </summary>
	public static class ArrayExtensions
	{
		#region Public methods

		/// <summary>
		/// The first element that matches, or default.
		/// </summary>
		public static T Find<T> (this T[] array, Predicate<T> match)
		{
			return Array.Find (array, match);
		}

		/// <summary>
		/// Every element that matches, as an array.
		/// </summary>
		public static T[] FindAll<T> (this T[] array, Predicate<T> match)
		{
			return Array.FindAll (array, match);
		}

		/// <summary>
		/// Runs the action on each element.
		/// </summary>
		public static void ForEach<T> (this T[] array, Action<T> action)
		{
			Array.ForEach (array, action);
		}

		/// <summary>
		/// The index of the value, or -1.
		/// </summary>
		public static int IndexOf<T> (this T[] array, T value)
		{
			return Array.IndexOf (array, value);
		}

		/// <summary>
		/// Sorts the array in place and returns it.
		/// </summary>
		public static T[] Sort<T> (this T[] array, Comparison<T> comparison)
		{
			Array.Sort (array, comparison);
			return array;
		}

		#endregion
	}
}
