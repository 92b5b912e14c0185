// Stand-in for Unibill's Unibiller (billing for an offline, unpaid player: local currency balances, purchases fail).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Unibill;

/// <summary>
/// Billing as an offline, unpaid player sees it: the catalogue holds what the host fills it with
/// (the game's inventory file is not in this source), without prices; currency balances are kept in
/// PlayerPrefs, every purchase fails and a restore finds nothing. Purchase counts are 0 unless a host sets one.
/// </summary>
public static class Unibiller
{
	#region Data (Consider as private)
	const string BALANCE_KEY_PREFIX = "Unibiller.Balance.";
	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static readonly List<VirtualCurrency> currencies = new List<VirtualCurrency>();
	static readonly Biller _biller = new Biller(new InventoryDatabase(currencies));
	#endregion

	#region Events
	/// <summary>
	/// Raised by Initialise: always SUCCESS.
	/// </summary>
	public static event Action<UnibillState> onBillerReady;

	/// <summary>
	/// A completed purchase; never raised, as purchases fail.
	/// </summary>
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent
	{
		add { }
		remove { }
	}

	/// <summary>
	/// Raised by initiatePurchase.
	/// </summary>
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;

	/// <summary>
	/// Raised by restoreTransactions: always false.
	/// </summary>
	public static event Action<bool> onTransactionsRestored;
	#endregion

	#region Properties
	/// <summary>
	/// True after Initialise.
	/// </summary>
	public static bool Initialised { get; private set; }

	/// <summary>
	/// Initialisation errors: none.
	/// </summary>
	public static UnibillError[] Errors
	{
		get { return new UnibillError[0]; }
	}

	/// <summary>
	/// The biller, whose inventory database holds the currencies that the host filled in, with their pack amounts.
	/// </summary>
	public static Biller biller
	{
		get { return _biller; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Adds any extra items given to the catalogue and raises onBillerReady(SUCCESS).
	/// </summary>
	public static void Initialise(IList<PurchasableItem> runtimeItems)
	{
		if (runtimeItems != null)
		{
			foreach (PurchasableItem item in runtimeItems)
				items[item.Id] = item;
		}
		Initialised = true;
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>
	/// The catalogue's item of this id, or null.
	/// </summary>
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		return id != null && items.TryGetValue(id, out item) ? item : null;
	}

	/// <summary>
	/// How often the product was bought: 0 unless a host set a count.
	/// </summary>
	public static int GetPurchaseCount(string id)
	{
		int count;
		return id != null && purchaseCounts.TryGetValue(id, out count) ? count : 0;
	}

	/// <summary>
	/// The currency's balance kept in PlayerPrefs; 0 when nothing was credited.
	/// </summary>
	public static decimal GetCurrencyBalance(string currencyId)
	{
		string text = PlayerPrefs.GetString(BALANCE_KEY_PREFIX + currencyId, "0");
		decimal balance;
		return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out balance) ? balance : 0m;
	}

	/// <summary>
	/// Adds to the currency's balance and saves it.
	/// </summary>
	public static void CreditBalance(string currencyId, decimal amount)
	{
		SetBalance(currencyId, GetCurrencyBalance(currencyId) + amount);
	}

	/// <summary>
	/// Takes from the currency's balance and saves it; refused (false, balance unchanged) when the balance is short.
	/// </summary>
	public static bool DebitBalance(string currencyId, decimal amount)
	{
		decimal balance = GetCurrencyBalance(currencyId);
		if (balance < amount)
			return false;
		SetBalance(currencyId, balance - amount);
		return true;
	}

	/// <summary>
	/// No store is reached: raises onPurchaseFailed at once, with ItemDoesNotExist for an item
	/// outside the catalogue and BillerUnavailable otherwise.
	/// </summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		PurchaseFailureReason reason = item == null || GetPurchasableItemById(item.Id) == null
			? PurchaseFailureReason.ItemDoesNotExist
			: PurchaseFailureReason.BillerUnavailable;
		if (onPurchaseFailed != null)
			onPurchaseFailed(new PurchaseFailedEvent(reason));
	}

	/// <summary>
	/// No store is reached: raises onTransactionsRestored(false) at once.
	/// </summary>
	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null)
			onTransactionsRestored(false);
	}

	static void SetBalance(string currencyId, decimal balance)
	{
		PlayerPrefs.SetString(BALANCE_KEY_PREFIX + currencyId, balance.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}
	#endregion

	#region Host
	/// <summary>
	/// Host-only: sets how often a product counts as bought (0 removes it).
	/// </summary>
	public static void SetPurchaseCount(string id, int count)
	{
		if (count == 0)
			purchaseCounts.Remove(id);
		else
			purchaseCounts[id] = count;
	}

	/// <summary>
	/// Host-only: fills the catalogue as the game's inventory file would: the products of these ids, and a
	/// currency whose packs (also products) credit the amounts given.
	/// </summary>
	public static void HostFillCatalogue(string currencyId, Dictionary<string, decimal> packs, params string[] productIds)
	{
		foreach (string id in productIds)
			items[id] = new PurchasableItem(id);
		foreach (string id in packs.Keys)
			items[id] = new PurchasableItem(id);
		currencies.Add(new VirtualCurrency { currencyId = currencyId, mappings = packs });
	}

	/// <summary>
	/// Host-only: back to the state before Initialise (an empty catalogue, no purchase counts,
	/// no handlers). Balances stay in PlayerPrefs.
	/// </summary>
	public static void HostReset()
	{
		items.Clear();
		currencies.Clear();
		purchaseCounts.Clear();
		Initialised = false;
		onBillerReady = null;
		onPurchaseFailed = null;
		onTransactionsRestored = null;
	}
	#endregion
}
