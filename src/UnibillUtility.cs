using UnityEngine;


/// <summary>
/// Currency listing assosiated with iap table on google and itunes.
/// </summary>
public static class UnibillUtility
{
	public const string CURRENCY_GOLD = "Gold";

	/*	=== Lives	*/
	public const int LIFE_TIERS							= 5;// THIS is the number of tiers avaiable, at the moment, changing this will not change the number of lives you can buy.

	/// <summary>
	/// The tier order matters: the next-tier and owned-tier methods walk these one to five and
	/// offer the first tier with no purchase.
	/// </summary>
	public const string INCREASE_LIVES_TIER_1			= "se.renvatra.shewantsmedead.increaselivestier1.test";
	public const string INCREASE_LIVES_TIER_2			= "se.renvatra.shewantsmedead.increaselivestier2.test";
	public const string INCREASE_LIVES_TIER_3			= "se.renvatra.shewantsmedead.increaselivestier3.test";
	public const string INCREASE_LIVES_TIER_4			= "se.renvatra.shewantsmedead.increaselivestier4.test";
	public const string INCREASE_LIVES_TIER_5			= "se.renvatra.shewantsmedead.increaselivestier5.test";
	
	#region Flag One-Time Time Purchases
	
	/////	=== Flags
	public const int FLAG_TIERS							= 1;			// THIS is the number of tiers avaiable, at the moment, changing this will not change the number of flags you can buy.

	public const string INCREASE_FLAGS_TIER_1 			= "se.renvatra.shewantsmedead.increaseflagstier1.test";
	#endregion
	#region Gold Inifite Purchasables
	// Gold purchasables (Consumables), these are credited in the gold currency.
	public const string GOLD_SMALL						= "se.renvatra.shewantsmedead.goldsmall.test";
	public const string GOLD_MEDIUM						= "se.renvatra.shewantsmedead.goldmedium.test";
	public const string GOLD_LARGE						= "se.renvatra.shewantsmedead.goldlarge.test";
	#endregion
	/// <summary>
	/// Wether or not unibill is loading, loaded or failed to load.
	/// </summary>
	public static LoadState loadState {get; private set;}
    // Use this for initialization
	
	public static void Load() 
	{
		// First assert that Unibill isn't loaded and just returnes, no big deal but log that this happened
		if(Unibiller.Initialised) 
		{ 
			// A second Initialise would hook OnUnibillReady again, so a repeat call only logs and
			// leaves the load state as it was.
			Debug.LogWarning("Unibiller is allready initialized, something could be wrong");
			return; 
		}
		
		// Set loadstate to loading, also used for checking if the unibiller is loaded
		loadState = LoadState.LOADING;
		
		// magically set an function to be called when the 
		// Unibiller confirms the init...
		Unibiller.onBillerReady += OnUnibillReady;
    
		// Load unibill
		Unibiller.Initialise(null);
	}
	
	/// <summary>
	/// Raises the unibill ready event.
	/// Is called from Unibill itself, this magic is something that happens 
	/// when declaring actions in C#. We could wait for unibill to be loaded by 
	/// this function would be unrequired overhead!
	/// 
	/// This gets called the first time we check loaded unibill.
	/// </summary>
	/// <param name='state'>
	/// State of the Unibill loading, if success or failed.
	/// </param>
	static void OnUnibillReady(UnibillState state) 
	{
		// Any state not listed here leaves loadState at LOADING, and both success states count as
		// loaded even when products are missing.
		switch(state)
		{
			case UnibillState.SUCCESS:
				// Validate products asserts that all desired products are loaded correctly
				ValidateProducts();
				loadState = LoadState.LOADED;
				break;
			
			case UnibillState.SUCCESS_WITH_ERRORS:
				// Validate products asserts that all desired products are loaded correctly
				ValidateProducts();
				loadState = LoadState.LOADED;
				Debug.LogWarning(string.Format("Unibiller successfully with errors:{0}", ErrorsToString()));
				break;
					
			case UnibillState.CRITICAL_ERROR:
				loadState = LoadState.NOT_LOADED;
				Debug.LogWarning(string.Format("Unibiller failed with errors:{0}", ErrorsToString()));
				break;
		}
		// Bonus gold of 50k to let player try new items.
		
		if(!PlayerPrefs.HasKey("GottenBonus"))
		{
			// The bonus is credited whatever the state, even after a critical error, and the key
			// keeps it to once per device.
			Unibiller.CreditBalance(CURRENCY_GOLD, 50000);
			PlayerPrefs.SetInt("GottenBonus", 1);
		}
		
		// Unhooking here means a later ready event no longer reaches this handler, so the load
		// state is settled once per Load.
		Unibiller.onBillerReady -= OnUnibillReady;
	}
	
	/// <summary>
	/// Logs an error to the console if we can't find a product in itunes/google play
	/// with the prodcutid
	/// </summary>
	static void ValidateProducts()
	{
		AssertProduct(INCREASE_LIVES_TIER_1);
		AssertProduct(INCREASE_LIVES_TIER_2);
		AssertProduct(INCREASE_LIVES_TIER_3);
		AssertProduct(INCREASE_LIVES_TIER_4);
		AssertProduct(INCREASE_LIVES_TIER_5);
		AssertProduct(INCREASE_FLAGS_TIER_1);
		AssertProduct(GOLD_SMALL);
		AssertProduct(GOLD_MEDIUM);
		AssertProduct(GOLD_LARGE);
	}
	
	/// <summary>
	/// Asserts if may product id exists.
	/// </summary>
	/// <param name='pProductId'>
	/// P product identifier.
	/// </param>
	static void AssertProduct(string pProductId)
	{
		// Only logs a missing product; callers still get null from GetPurchasableItemById for that
		// id.
		if(Unibiller.GetPurchasableItemById(pProductId) == null)
		{
			Debug.LogError(string.Format("Can't find productId {0}", pProductId));	
		}
	}
	
	/*	===	Lives	*/
	/// <summary>
	/// Gets the next life tier available, no need to supply the current 
	/// tier as unibill keeps track. And we can't change the current tier.
	/// 
	/// Returns null if the top tier is reached!
	/// </summary>
	/// <returns>
	/// The next life tier.
	/// </returns>
	public static PurchasableItem GetNextLivesTier()
	{
		// Returns the lowest tier not yet bought, so with tiers 1 and 2 bought this gives tier 3.
		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_1) == 0)
			return Unibiller.GetPurchasableItemById(INCREASE_LIVES_TIER_1);

		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_2) == 0)
			return Unibiller.GetPurchasableItemById(INCREASE_LIVES_TIER_2);

		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_3) == 0)
			return Unibiller.GetPurchasableItemById(INCREASE_LIVES_TIER_3);

		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_4) == 0)
			return Unibiller.GetPurchasableItemById(INCREASE_LIVES_TIER_4);

		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_5) == 0)
			return Unibiller.GetPurchasableItemById(INCREASE_LIVES_TIER_5);
		
		
		// Null once all five tiers have a purchase; callers must treat this as maxed out.
		return null;
	}
	
	/// <summary>
	/// Get the number of owned life tiers.
	/// </summary>
	/// <returns>
	/// The life tiers.
	/// </returns>
	public static int OwnedLifeTiers()
	{
		int owned = 0;
		// Counts each tier at most once however many times it was bought, so the result ranges
		// from 0 to 5.
		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_1) > 0) owned++;		
		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_2) > 0) owned++;		
		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_3) > 0) owned++;		
		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_4) > 0) owned++;		
		if(Unibiller.GetPurchaseCount(INCREASE_LIVES_TIER_5) > 0) owned++;		

		return owned;
	}
	/*	===	Flags	*/
	public static PurchasableItem GetNextFlagsTier()
	{
		if(Unibiller.GetPurchaseCount(INCREASE_FLAGS_TIER_1) == 0)
			return Unibiller.GetPurchasableItemById(INCREASE_FLAGS_TIER_1);
		
		return null;
	}
	
	/// <summary>
	/// Get the number of owned flag tiers.
	/// </summary>
	/// <returns>
	/// The flag tiers.
	/// </returns>
	public static int OwnedFlagTiers()
	{
		int owned = 0;
		if(Unibiller.GetPurchaseCount(INCREASE_FLAGS_TIER_1) > 0) owned++;		
		
		return owned;
	}
	
	/// <summary>
	/// Prevents unibill reporting an error in the editor.
	/// </summary>
	public static bool AssertProductInEditor(string pProductId)
	{
		// True for any id listed here, so a new product id must be added both here and in
		// ValidateProducts.
		return pProductId == INCREASE_FLAGS_TIER_1 || 
				pProductId == INCREASE_LIVES_TIER_1 || 
				pProductId == INCREASE_LIVES_TIER_2 || 
				pProductId == INCREASE_LIVES_TIER_3 || 
				pProductId == INCREASE_LIVES_TIER_4 || 
				pProductId == INCREASE_LIVES_TIER_5 || 
				pProductId == GOLD_SMALL || 
				pProductId == GOLD_MEDIUM || 
				pProductId == GOLD_LARGE;
	}
	
	public static string ItemToPrice(PurchasableItem itemToBuy)
	{
		// An empty string for null lets screens show a blank price when a product is missing.
		if(itemToBuy == null) return string.Empty;
		
		// The "G" format gives the shortest form of the price, so 9.90 shows as "9.9".
		return string.Format("{0} {1}", itemToBuy.priceInLocalCurrency.ToString("G"), itemToBuy.isoCurrencySymbol);
	}
	
	/// <summary>
	/// Converts the unibill errors to printable string.
	/// </summary>
	/// <returns>
	/// The to string.
	/// </returns>
	static string ErrorsToString()
	{
		string finalString = string.Empty;
		foreach(UnibillError error in Unibiller.Errors)
		{
			// Each error goes on its own line after a leading newline, so the log message starts
			// on a fresh line.
			finalString += string.Format("\n{0}", error.ToString());
		}
		return finalString;
	}

	/// <summary>
	/// The load state.
	/// </summary>
	public enum LoadState
	{
		NOT_LOADED,
		LOADING,
		LOADED
	}
}
