using System;
using System.Collections.Generic;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// The assets of a module, its "attributes", looked up by type and name.
	/// </summary>
	[Serializable]
	public class PRDatabase
	{
		#region Fields

		/// <summary>
		/// The assets.
		/// </summary>
		public List<PRScriptableObject> attributes = new List<PRScriptableObject> ();

		#endregion
		#region Public methods

		/// <summary>
		/// The first asset of type T, or null.
		/// </summary>
		public T GetFirstAttribute<T> () where T : PRScriptableObject
		{
			foreach (PRScriptableObject attribute in attributes)
			{
				if (attribute is T)
					return (T)attribute;
			}

			return null;
		}

		/// <summary>
		/// The asset of type T with the name, or null.
		/// </summary>
		public T GetAttribute<T> (string pName) where T : PRScriptableObject
		{
			foreach (PRScriptableObject attribute in attributes)
			{
				if (attribute is T && attribute.name == pName)
					return (T)attribute;
			}

			return null;
		}

		#endregion
	}
}
