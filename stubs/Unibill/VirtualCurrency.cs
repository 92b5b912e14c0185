// Stand-in for Unibill's VirtualCurrency (a currency and the amount each product credits).
using System.Collections.Generic;

namespace Unibill
{
	/// <summary>
	/// A virtual currency: its id and, per product id, the amount that buying it credits.
	/// </summary>
	public class VirtualCurrency
	{
		#region Data (Consider as public)
		/// <summary>
		/// The currency's id, e.g. "Gold".
		/// </summary>
		public string currencyId;

		/// <summary>
		/// Amount credited per product id.
		/// </summary>
		public Dictionary<string, decimal> mappings = new Dictionary<string, decimal>();
		#endregion
	}
}
