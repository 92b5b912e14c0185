// Stand-in for Unibill's biller (the object behind Unibiller; only its inventory database is read).
namespace Unibill
{
	/// <summary>
	/// The biller behind Unibiller: holds the inventory database.
	/// </summary>
	public class Biller
	{
		#region Properties
		/// <summary>
		/// The catalogue's currencies.
		/// </summary>
		public InventoryDatabase InventoryDatabase { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// A biller over this database.
		/// </summary>
		public Biller(InventoryDatabase inventoryDatabase)
		{
			InventoryDatabase = inventoryDatabase;
		}
		#endregion
	}
}
