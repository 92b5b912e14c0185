// Stand-in for Unibill's inventory database (the currencies of the catalogue).
using System.Collections.Generic;

namespace Unibill
{
	/// <summary>
	/// The currencies of the catalogue.
	/// </summary>
	public class InventoryDatabase
	{
		#region Data (Consider as private)
		readonly List<VirtualCurrency> currencies;
		#endregion

		#region Constructors
		/// <summary>
		/// A database of these currencies.
		/// </summary>
		public InventoryDatabase(List<VirtualCurrency> currencies)
		{
			this.currencies = currencies;
		}
		#endregion

		#region Methods
		/// <summary>
		/// The currency of this id, or null.
		/// </summary>
		public VirtualCurrency getCurrency(string currencyId)
		{
			return currencies.Find(c => c.currencyId == currencyId);
		}
		#endregion
	}
}
