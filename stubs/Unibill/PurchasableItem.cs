// Stand-in for Unibill's PurchasableItem (a product of the catalogue, without a price).
/// <summary>
/// A product of the catalogue. No store is reached, so it has no price: 0 and an empty currency symbol.
/// </summary>
public class PurchasableItem
{
	#region Properties
	/// <summary>
	/// The store's product id.
	/// </summary>
	public string Id { get; private set; }

	/// <summary>
	/// Price in the player's currency; 0, as no store is reached.
	/// </summary>
	public decimal priceInLocalCurrency
	{
		get { return 0m; }
	}

	/// <summary>
	/// ISO symbol of the player's currency; empty, as no store is reached.
	/// </summary>
	public string isoCurrencySymbol
	{
		get { return string.Empty; }
	}
	#endregion

	#region Constructors
	/// <summary>
	/// An item with this product id.
	/// </summary>
	public PurchasableItem(string id)
	{
		Id = id;
	}
	#endregion
}
