/*
 * Shows or hides a panel for buying an item set, depending on whether that set has been purchased.
 * When unlocked, it unlocks, buys and equips every item in the set. OnValidation has to run first,
 * because it finds the two sequence players that Show, Hide and Unlock use. Setup reads the
 * purchase count and picks Show or Hide. Show and Hide switch the two object arrays in opposite
 * directions.
 */
using RenvaTra.InCommon;
using RenvaTra.MultiTouch;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using Sequences;
using System;
using UnityEngine;

/// <summary>
/// Listens to its parent SwagItemButton, to manage its state and equip a full set of items when pressed.
/// </summary>
public class SwagButtonBuySet : InputListener
{
	/// <summary>
	/// Filled by Setup only, not saved with the object.
	/// </summary>
	[NonSerialized]
	public bool setUnlocked;

	[SerializeField] SwagInventory inventory;

	[SerializeField] SwagItem[] unlocks;
	[SerializeField] GameObject[] hidesWhenActive;
	[SerializeField] GameObject[] hidesAfterBought;

	private SequencePlayer sequenceIn;
	private SequencePlayer sequenceOut;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		// Fields
		this.AssertNotNull(inventory, "inventory");

		// Child elements
		sequenceIn = this.GetElement<SequencePlayer>("_Sequences/In");
		sequenceOut = this.GetElement<SequencePlayer>("_Sequences/Out");

		// Check arrays for null data
		for (int i = 0; i < unlocks.Length; i++)
		{
			if (unlocks[i] == null)
			{
				// Only the first null in each array is reported, because the loop breaks; the next
				// array is still checked.
				pResultHandler(new OperationResultMessage { success = false, source = this, message = "null element in unlocks" });
				break;
			}
		}

		// Check arrays for null data
		for (int i = 0; i < hidesWhenActive.Length; i++)
		{
			if (hidesWhenActive[i] == null)
			{
				pResultHandler(new OperationResultMessage { success = false, source = this, message = "null element in hidesWhenActive" });
				break;
			}
		}

		// Check arrays for null data
		for (int i = 0; i < hidesAfterBought.Length; i++)
		{
			if (hidesAfterBought[i] == null)
			{
				pResultHandler(new OperationResultMessage { success = false, source = this, message = "null element in hidesAfterBought" });
				break;
			}
		}
	}

	public void Setup(string unibillID)
	{
		// A count of 1 or more means purchased and leads to Hide. A count of 0 leads to Show.
		setUnlocked = Unibiller.GetPurchaseCount(unibillID) > 0;

		if (setUnlocked)
		{
			Hide();
		}
		else
		{
			Show();
		}
	}

	private void Show()
	{
		for (int i = 0; i < hidesWhenActive.Length; i++)
		{
			hidesWhenActive[i].SetActive(false); // Turn off the buy panel so individual items can show
		}

		for (int i = 0; i < hidesAfterBought.Length; i++)
		{
			hidesAfterBought[i].SetActive(true);
		}

		sequenceIn.SampleStart();
		gameObject.SetActive(true);
		sequenceIn.Play();
	}

	private void Hide()
	{
		for (int i = 0; i < hidesWhenActive.Length; i++)
		{
			hidesWhenActive[i].SetActive(true);
		}

		for (int i = 0; i < hidesAfterBought.Length; i++)
		{
			hidesAfterBought[i].SetActive(false);
		}

		// If the out sequence is still running, the object stays active, so the call from inside
		// the sequence's delegate can still turn it off.
		if (!sequenceOut.isPlaying)
		{
			gameObject.SetActive(false);
		}
	}

	public void Unlock()
	{
		// Hide is passed to Play as a delegate. OnUnlock runs right after Play is started, so the
		// items are equipped while the out sequence plays.
		sequenceOut.Play(
		delegate()
		{
			Hide();
		});

		OnUnlock();
	}

	private void OnUnlock()
	{
		for (int i = 0; i < unlocks.Length; i++)
		{
			// Each item goes through Unlock, Buy and then Equip, in that order.
			unlocks[i].Unlock();
			unlocks[i].Buy();
			inventory.Equip(unlocks[i]);
		}
	}
}
