using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// The scene object under which a pool's items live: the free ones and the ones in use.
	/// </summary>
	public class PRPoolHome : MonoBehaviour
	{
		#region Fields

		/// <summary>
		/// The free items, the longest free first.
		/// </summary>
		public Queue<Component> pool = new Queue<Component> ();

		/// <summary>
		/// The items in use, the earliest fetched first.
		/// </summary>
		public List<Component> inUse = new List<Component> ();

		#endregion
		#region Public methods

		/// <summary>
		/// Every item, free ones first.
		/// </summary>
		public Component[] GetAll ()
		{
			List<Component> all = new List<Component> (pool);

			all.AddRange (inUse);
			return all.ToArray ();
		}

		#endregion
	}
}
