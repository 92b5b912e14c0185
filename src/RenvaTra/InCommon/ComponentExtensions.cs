using UnityEngine;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// Hierarchy helpers on components and transforms.
	/// </summary>
	public static class ComponentExtensions
	{
		#region Public methods

		/// <summary>
		/// The first T on this object or any of its ancestors, or null.
		/// </summary>
		public static T GetComponentInParents<T> (this Component component) where T : Component
		{
			for (Transform t = component.transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T> ();

				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		/// <summary>
		/// The hierarchy path of the transform, e.g. "Root/Child/Leaf".
		/// </summary>
		public static string FullName (this Transform transform)
		{
			string path = transform.name;

			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}

			return path;
		}

		#endregion
	}
}
