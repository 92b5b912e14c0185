/*
 * Shows an item's state on its button by switching state groups and playing sequences when named
 * signals arrive from listenTo. OnValidation finds the sprite master, six sequence players and up
 * to six optional state groups by path. In play mode it then calls Synch. AddListeners and
 * RemoveListeners handle the same fourteen handler and name pairs. Include and Exclude forward to
 * the equip handlers. OnLock is overridden but is not among the names AddListeners registers.
 */
using RenvaTra.InCommon;
using RenvaTra.MultiTouch;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using Sequences;
using UnityEngine;

/// <summary>
/// Listens to its parent SwagItemButton, to manage its state and visuals.
/// </summary>
public class SwagButtonListener : SwagItemListener
{
	/// <summary>
	/// This is required. OnLock and OnUnlock use it without the null check that the state groups
	/// get.
	/// </summary>
	private SpriteMaster spriteMasterSprites;

	private SequencePlayer sequenceUnlock;
	private SequencePlayer sequenceBuy;
	private SequencePlayer sequenceEquip;
	private SequencePlayer sequenceUnequip;
	private SequencePlayer sequenceSale;
	private SequencePlayer sequenceSaleAd;

	private GameObject groupLocked;
	private GameObject groupUnlocked;
	private GameObject groupPurchased;
	private GameObject groupSelected;
	private GameObject groupSale;
	private GameObject groupSaleAd;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		spriteMasterSprites = this.GetElement<SpriteMaster>("*/SpriteMasterSprites");

		// Animations
		sequenceUnlock = this.GetElement<SequencePlayer>("_Sequences/SequenceUnlock");
		sequenceBuy = this.GetElement<SequencePlayer>("_Sequences/SequenceBuy");

		sequenceEquip = this.GetElement<SequencePlayer>("_Sequences/SequenceEquip");
		sequenceUnequip = this.GetElement<SequencePlayer>("_Sequences/SequenceUnequip");

		sequenceSale = this.GetElement<SequencePlayer>("_Sequences/SequenceSale");
		// The ad-sale player is found at "SequenceSale2", which pairs with the "StateSale2" group
		// below.
		sequenceSaleAd = this.GetElement<SequencePlayer>("_Sequences/SequenceSale2");

		// State images
		Transform transLocked = this.GetElement<Transform>("*/StateLocked");
		// Any state group may be absent, leaving its field null; the handlers below skip a null
		// group.
		if (transLocked != null)
		{
			groupLocked = transLocked.gameObject;
		}

		Transform transPurchased = this.GetElement<Transform>("*/StatePurchased");
		if (transPurchased != null)
		{
			groupPurchased = transPurchased.gameObject;
		}

		Transform transSelected = this.GetElement<Transform>("*/StateSelected");
		if (transSelected != null)
		{
			groupSelected = transSelected.gameObject;
		}

		Transform transUnlocked = this.GetElement<Transform>("*/StateUnlocked");
		if (transUnlocked != null)
		{
			groupUnlocked = transUnlocked.gameObject;
		}

		Transform transSale = this.GetElement<Transform>("*/StateSale");
		if (transSale != null)
		{
			groupSale = transSale.gameObject;
		}

		Transform transSaleAd = this.GetElement<Transform>("*/StateSale2");
		if (transSaleAd != null)
		{
			groupSaleAd = transSaleAd.gameObject;
		}

		// Synch is called only after every field above is assigned, and it is skipped when
		// validation runs outside play mode.
		if (Application.isPlaying)
		{
			Synch();
		}
    }

	protected override void AddListeners()
	{
		// The Include and Exclude signals play the same equip and unequip sequences as Equip and
		// Unequip, because their handlers forward to those.
		listenTo.AddListener(OnInclude, "Include");
		listenTo.AddListener(OnExclude, "Exclude");

		listenTo.AddListener(OnUnlock, "Unlock");
		listenTo.AddListener(OnBuy, "Buy");

		listenTo.AddListener(OnEquip, "Equip");
		listenTo.AddListener(OnUnequip, "Unequip");

		listenTo.AddListener(OnPreview, "Preview");
		listenTo.AddListener(OnEndPreview, "EndPreview");

		listenTo.AddListener(OnBeginSale, "BeginSale");
		listenTo.AddListener(OnEndSale, "EndSale");

		listenTo.AddListener(OnBeginSaleAd, "BeginSaleAd");
		listenTo.AddListener(OnEndSaleAd, "EndSaleAd");

		listenTo.AddListener(OnHide, "Hide");
		listenTo.AddListener(OnShow, "Show");
	}

	protected override void RemoveListeners()
	{
		// Each pair here must match AddListeners exactly, so every handler is detached under the
		// same name it was added with.
		listenTo.RemoveListener(OnInclude, "Include");
		listenTo.RemoveListener(OnExclude, "Exclude");

		listenTo.RemoveListener(OnUnlock, "Unlock");
		listenTo.RemoveListener(OnBuy, "Buy");

		listenTo.RemoveListener(OnEquip, "Equip");
		listenTo.RemoveListener(OnUnequip, "Unequip");

		listenTo.RemoveListener(OnPreview, "Preview");
		listenTo.RemoveListener(OnEndPreview, "EndPreview");

		listenTo.RemoveListener(OnBeginSale, "BeginSale");
		listenTo.RemoveListener(OnEndSale, "EndSale");

		listenTo.RemoveListener(OnBeginSaleAd, "BeginSaleAd");
		listenTo.RemoveListener(OnEndSaleAd, "EndSaleAd");

		listenTo.RemoveListener(OnHide, "Hide");
		listenTo.RemoveListener(OnShow, "Show");
	}

	#region Event Handling

	protected override void OnInclude(SignalObject item)
	{
		OnEquip(item);
	}

	protected override void OnExclude(SignalObject item)
	{
		OnUnequip(item);
	}

	protected override void OnLock(SignalObject item)
	{
		// Hides the sprites and shows the locked group. OnUnlock reverses both.
		spriteMasterSprites.SetActive(false);
		if (groupLocked != null) groupLocked.SetActive(true);
	}

	protected override void OnUnlock(SignalObject item)
	{
		// The unlocked group stays visible until OnBuy replaces it with the purchased group.
		sequenceUnlock.Play();

		spriteMasterSprites.SetActive(true);
		if (groupLocked != null) groupLocked.SetActive(false);
		if (groupUnlocked != null) groupUnlocked.SetActive(true);
	}

	protected override void OnBuy(SignalObject item)
	{
		sequenceBuy.Play();

		if (groupUnlocked != null) groupUnlocked.SetActive(false);
		if (groupPurchased != null) groupPurchased.SetActive(true);

		// Buying clears both sale groups, so a purchased button shows no sale state even if a sale
		// was running.
		if (groupSale != null) groupSale.SetActive(false);
		if (groupSaleAd != null) groupSaleAd.SetActive(false);
	}

	protected override void OnEquip(SignalObject item)
	{
		// The opposite sequence is stopped first so equip and unequip never play together.
		// OnUnequip does the same in reverse.
		if (sequenceUnequip.isPlaying)
		{
			sequenceUnequip.Stop();
		}

		sequenceEquip.Play();
	}

	protected override void OnUnequip(SignalObject item)
	{
		if (sequenceEquip.isPlaying)
		{
			sequenceEquip.Stop();
		}

		sequenceUnequip.Play();
	}

	protected override void OnPreview(SignalObject item)
	{
		if (groupSelected != null) groupSelected.SetActive(true);
	}

	protected override void OnEndPreview(SignalObject item)
	{
		if (groupSelected != null) groupSelected.SetActive(false);
	}

	protected override void OnBeginSale(SignalObject item)
	{
		// The group is shown before the sequence starts. OnEndSale only hides the group and leaves
		// the sequence alone. The ad-sale pair works the same way.
		if (groupSale != null) groupSale.SetActive(true);
		sequenceSale.Play();
	}

	protected override void OnEndSale(SignalObject item)
	{
		if (groupSale != null) groupSale.SetActive(false);
	}

	protected override void OnBeginSaleAd(SignalObject item)
	{
		if (groupSaleAd != null) groupSaleAd.SetActive(true);
		sequenceSaleAd.Play();
	}

	protected override void OnEndSaleAd(SignalObject item)
	{
		if (groupSaleAd != null) groupSaleAd.SetActive(false);
	}

	/// <summary>
	/// Hide and Show are registered but change nothing on this button.
	/// </summary>
	protected override void OnHide(SignalObject item)
	{
	}

	protected override void OnShow(SignalObject item)
	{
	}

	#endregion
}
