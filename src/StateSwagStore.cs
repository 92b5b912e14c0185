/*
 * Runs the swag store screen as an application state. Begin merges the unlocks it was given with
 * inventory items waiting for unlock, then queues a timed chain that swipes to each one and
 * unlocks it, swipes to any discount items, and only then wires the drag, gold and buy controls.
 * Update advances that chain once the view's in-sequence stops playing, and turns tab input and
 * background finger drags into a swipe speed for the view each frame. Buying debits gold directly
 * or moves to a gold-asking state, which gets a new store with the same arguments to come back to.
 * End flushes the chain, ends sales and saves the session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.ChainReactions;
using RenvaTra.MultiTouch;

public class StateSwagStore : StateGUIBase
{
	/// <summary>
	/// Picks which one of the three store icons Begin enables; GotoGoldStore passes it on
	/// unchanged, while TryBuySet rebuilds the store with NEXT.
	/// </summary>
	public enum Icon { NEXT, CAKE, HOME }

	private SelectableButton currentlySelectedButton;

	private ViewPointer viewPointer;
	private ViewSwagStore viewSwagStore;
	private ViewWallpaper viewWallPaper;
	private ViewGameRunning viewGameRunning;

	private ApplicationState returnToState;
	/// <summary>
	/// Updated every frame; while it holds any entries, Update returns early, so tab input, the
	/// unlock chain and all view swiping are paused.
	/// </summary>
	private ChainReaction adsChainReaction = new ChainReaction();
	private List<SwagItem> possibleAdDiscounts = new List<SwagItem>();

	private SwagItem discountItem;
	private SwagItem adDiscountItem;
	/// <summary>
	/// Built in Begin and set to null either by its own last action or by End, so a null value
	/// means the intro sequence has finished.
	/// </summary>
	private ChainReaction unlockChain;
	private SwagItem[] unlocks;

	private Icon icon;

	/// <summary>
	/// Held flags set by tab input or the arrow buttons; Swipe combines them into swipeValue (+1
	/// left, -1 right, 0 for both or neither), and swipeTimer counts the seconds since that value
	/// last changed.
	/// </summary>
	private bool swipeLeft;
	private bool swipeRight;
	private int swipeValue;
	private float swipeTimer;

	/// <summary>
	/// Not null only while a finger drags the background; swipeWarmup sums absolute world-x
	/// movement against the deadzone, and swipeSpeedFinger keeps the last drag delta that
	/// swipeSpeed decays from after release.
	/// </summary>
	private FingerSession currentSwipeFinger;
	private float previousFingerPosX;
	private float previousFingerWorldPosX;
	private float swipeWarmup;
	private float swipeSpeedFinger;
	private float swipeSpeed;
	private float swipeDecayTimer;

	/// <summary>
	/// The store passes these same fields back into new instances of itself before a purchase or a
	/// gold-store visit, so pending unlocks and discounts carry over to the next instance.
	/// </summary>
	public StateSwagStore(ApplicationState returnToState, SwagItem discountItem = null, SwagItem[] unlocks = null, Icon icon = Icon.NEXT, SwagItem adDiscountItem = null)
	{
		this.returnToState = returnToState;
		this.discountItem = discountItem;
		this.unlocks = unlocks;
		this.icon = icon;
		this.adDiscountItem = adDiscountItem;
	}

	public override void Begin()
	{
		base.Begin();

		// The queue keeps the given unlocks first and appends each waiting item not yet in it; for
		// example, given {A} and waiting {A, B}, the result is {A, B}. unlocks is replaced only if
		// the queue is non-empty, so it stays null when nothing is queued.
		List<SwagItem> unlockQueue = new List<SwagItem>();

		if (unlocks != null)
		{
			unlockQueue.AddRange(unlocks);
		}

		SwagItem[] itemsWaitingForUnlock = session.swagInventory.GetAll(SwagItem.Availability.WAITING_FOR_UNLOCK);

		if (itemsWaitingForUnlock != null)
		{
			for (int i = 0; i < itemsWaitingForUnlock.Length; i++)
			{
				if (!unlockQueue.Contains(itemsWaitingForUnlock[i]))
				{
					unlockQueue.Add(itemsWaitingForUnlock[i]);
				}
			}
		}

		if (unlockQueue.Count > 0)
		{
			unlocks = unlockQueue.ToArray();
		}

		viewPointer = moduleGUI.viewManager.GetView<ViewPointer>();
		viewSwagStore = moduleGUI.viewManager.GetView<ViewSwagStore>();
		viewWallPaper = moduleGUI.viewManager.GetView<ViewWallpaper>();
		viewGameRunning = moduleGUI.viewManager.GetView<ViewGameRunning>();

		viewSwagStore.iconNext.enabled = icon == Icon.NEXT;
		viewSwagStore.iconCake.enabled = icon == Icon.CAKE;
		viewSwagStore.iconHome.enabled = icon == Icon.HOME;
		
		viewSwagStore.tickingCurrentGold.text.text = ((int) Unibiller.GetCurrencyBalance("Gold")).ToString();

		// Arrows and every swag button stay disabled until the chain's enabling action runs, so
		// nothing can be pressed during unlock animations.
		viewSwagStore.DissableArrows();

		for (int i = 0; i < viewSwagStore.swagButtons.Length; i++)
		{
			viewSwagStore.swagButtons[i].dissabled = true;
		}

		unlockChain = new ChainReaction();

		// If the store view is hidden, the chain first waits the length of the in-sequence, and
		// the out-sequence is sampled at its end so the view starts from its fully-out pose.
		if (viewSwagStore.state == View.State.HIDING)
		{
			unlockChain.AddDelay(viewSwagStore.sequenceIn.sequence.length);
			viewSwagStore.sequenceOut.SampleEnd();
		}

		if (unlocks != null)
		{
			for (int i = 0; i < unlocks.Length; i++)
			{
				// Items that are already unlocked are skipped, so the chain swipes to and unlocks
				// only locked or waiting items.
				if (unlocks[i].availability == SwagItem.Availability.LOCKED ||
					unlocks[i].availability == SwagItem.Availability.WAITING_FOR_UNLOCK)
				{
					// index is a per-iteration copy of i; the lambdas capture variables, not
					// values, so capturing i itself would leave every action reading its final
					// value.
					int index = i;
					// The target is the negated x position of the item's button, taken when
					// queued: a button at x = 4 gives SwipeTo(-4).
					float swipeTo = -viewSwagStore.GetXPositionOfItemButton(unlocks[index]);

					unlockChain.AddAction(() => viewSwagStore.SwipeTo(swipeTo));
					unlockChain.AddDelay(viewSwagStore.GetUnlockSwipeWait());
					// The lambda reads unlocks[index] when it runs, not when it is queued, so the
					// array must not be replaced before the chain finishes.
					unlockChain.AddAction(() => unlocks[index].Unlock());
					unlockChain.AddDelay(viewSwagStore.unlockDelay);
				}
			}
		}

		// The discount swipe is queued after every unlock, and its sale begins only when the chain
		// reaches it, while the ad discount sale below starts at once.
		if (discountItem != null)
		{
			float swipeTo = -viewSwagStore.GetXPositionOfItemButton(discountItem);

			unlockChain.AddAction(() => viewSwagStore.SwipeTo(swipeTo));
		}

		viewSwagStore.inventory.currentDiscountItem = discountItem;

		if (discountItem != null)
		{
			unlockChain.AddAction(() => discountItem.BeginSale());
		}

		viewSwagStore.inventory.currentAdDiscountItem = adDiscountItem;

		if (adDiscountItem != null)
		{
			float swipeTo = -viewSwagStore.GetXPositionOfItemButton(adDiscountItem);

			unlockChain.AddAction(() => viewSwagStore.SwipeTo(swipeTo));

			adDiscountItem.BeginSaleAd();
		}

		// Background drag, gold and buy are wired only when the chain gets here; exit is wired
		// outside the chain, so the player can leave during the unlock animations.
		unlockChain.AddAction(() => 
		{
			viewSwagStore.EnableArrows();

			for (int i = 0; i < viewSwagStore.swagButtons.Length; i++)
			{
				viewSwagStore.swagButtons[i].dissabled = false;
			}

			viewSwagStore.buttonBackground.onPressed = BeginSwipe;
			viewSwagStore.buttonBackground.onReleaseOutside = viewSwagStore.buttonBackground.onReleaseInside = EndSwipe;

			viewSwagStore.buttonGold.onReleaseInside = delegate(FingerSession finger) { GotoGoldStore(); };
			viewSwagStore.buttonBuy.onReleaseInside = (FingerSession finger) => TryBuyCurrentPreviewItem();
		});

		// Clearing and nulling itself as the final step is how Update and End learn that the chain
		// has finished.
		unlockChain.AddAction(() =>
		{
			unlockChain.Clear();
			unlockChain = null;
		});

		viewSwagStore.buttonExit.onReleaseInside = (FingerSession finger) => ReturnToState();

		// On PS4 the arrow callbacks are not hooked up and BeginSwipe ignores touches, so only tab
		// input scrolls there.
		if (Application.platform != RuntimePlatform.PS4)
		{
			viewSwagStore.onEnableLeft = OnEnableLeft;
			viewSwagStore.onDissableLeft = OnDissableLeft;
			viewSwagStore.onEnableRight = OnEnableRight;
			viewSwagStore.onDissableRight = OnDissableRight;
		}

		// If the wallpaper is hidden, the views are shown only after its transition in completes;
		// otherwise they are shown at once.
		if (viewWallPaper.state == View.State.HIDING)
		{
			viewWallPaper.TransitionIn(delegate
			{
				moduleGUI.viewManager.SetShowingViews(
						viewWallPaper,
						viewSwagStore,
						viewPointer);
			});
		}
		else
		{
			moduleGUI.viewManager.SetShowingViews(
						viewWallPaper,
						viewSwagStore,
						viewPointer);
		}

		viewSwagStore.buttonWatchAd.gameObject.SetActive(false);

		// The exit button starts out selected, and the selection marker follows it.
		currentlySelectedButton = viewSwagStore.buttonExit;
		currentlySelectedButton.Select(null, SelectableButton.Direction.Down);

		viewSwagStore.selectionMarker.target = currentlySelectedButton.transform;
	}

	public override void Update()
	{
		base.Update();

		adsChainReaction.Update();

		if (adsChainReaction.Count > 0)
		{
			return;
		}

		if (!viewSwagStore.arrowsDissabled)
		{
			if (session.input.TabLeft.WasPressed)
			{
				StartSwipeLeft();
			}
			else if (swipeLeft && session.input.TabLeft.WasReleased)
			{
				StopSwipeLeft();
			}

			if (session.input.TabRight.WasPressed)
			{
				StartSwipeRight();
			}
			else if (swipeRight && session.input.TabRight.WasReleased)
			{
				StopSwipeRight();
			}
		}

		// The chain is held while the in-sequence plays, so unlock swipes never overlap the entry
		// animation.
		if (unlockChain != null && !viewSwagStore.sequenceIn.isPlaying)
		{
			unlockChain.Update();
		}

		if (currentSwipeFinger != null)
		{
			Vector2 from = currentSwipeFinger.GetPosition();

			var world = viewSwagStore.GetComponent<Camera>().ScreenToWorldPoint(from);

			float worldX = world.x;

			// d is this frame's world-space x movement. Speed follows the finger only after the
			// summed movement reaches the deadzone; with a deadzone of 0.5 and moves of 0.2 per
			// frame, the third frame sets the speed to 0.2, and every later frame passes because
			// warmup is not reset mid-drag.
			float d = worldX - previousFingerWorldPosX;
			
			if ((swipeWarmup += Mathf.Abs(d)) >= viewSwagStore.swipeWarmupDeadzone)
			{
				swipeSpeedFinger = d;
				swipeSpeed = d;
			}

			previousFingerPosX = from.x;
			previousFingerWorldPosX = worldX;
		}
		else 
		{
			// After release, speed eases from the last finger delta to 0 along swipeDecayCurve
			// over swipeDecayTime; with a time of 0.5, at 0.25 s the curve is read at 0.5.
			// Mathf.Lerp clamps its t, so curve values above 1 give 0. A time of 0 or less stops
			// at once.
			if (viewSwagStore.swipeDecayTime > 0)
			{
				swipeDecayTimer += Time.deltaTime;
				swipeSpeed = Mathf.Lerp(swipeSpeedFinger, 0, viewSwagStore.swipeDecayCurve.Evaluate(swipeDecayTimer / viewSwagStore.swipeDecayTime));
			}
			else
			{
				swipeSpeed = 0;
			}
		}

		viewSwagStore.Swipe(swipeSpeed);
		Swipe();
	}

	public override void End()
	{
		base.End();

		// Running the remaining events can reach the chain's last action, which nulls unlockChain,
		// so the field is checked again before Clear.
		if (unlockChain != null)
		{
			unlockChain.DoBeginOnAllRemainingEvents();

			if (unlockChain != null)
			{
				unlockChain.Clear();
			}

			unlockChain = null;
		}

		if (discountItem != null)
		{
			discountItem.EndSale();
		}

		if (adDiscountItem != null)
		{
			adDiscountItem.EndSaleAd();
		}

		session.SaveAll(moduleGlobal.database.GetFirstAttribute<GameDesign>().levels);
	}

	private void ReturnToState()
	{
		// Callbacks are emptied first so presses during the transition out cannot start a second
		// state change.
		ClearButtonCallbacks();

		session.swagInventory.SetPreviewItem(null);

		viewSwagStore.TransitionOut(delegate
		{
			ChangeState(returnToState);
		});
	}

	private void StartSwipeLeft()
	{
		// Only the first direction pressed gives an immediate jump; left pushes by a positive
		// amount and right by a negative one.
		if (!swipeLeft && !swipeRight)
		{
			viewSwagStore.Swipe(viewSwagStore.swipeInitialJumpStrenght);
		}

		swipeLeft = true;
	}

	private void StopSwipeLeft()
	{
		if (!swipeLeft)
		{
			return;
		}

		swipeLeft = false;

		// A release within swipeTapMaxTime of the last direction change, with the other side not
		// held, counts as a tap and adds a push of swipeTapStrenght.
		if (!swipeRight && swipeTimer < viewSwagStore.swipeTapMaxTime)
		{
			viewSwagStore.Swipe(viewSwagStore.swipeTapStrenght);
		}
	}

	private void StartSwipeRight()
	{
		if (!swipeLeft && !swipeRight)
		{
			viewSwagStore.Swipe(-viewSwagStore.swipeInitialJumpStrenght);
		}

		swipeRight = true;
	}

	private void StopSwipeRight()
	{
		if (!swipeRight)
		{
			return;
		}

		swipeRight = false;

		if (!swipeLeft && swipeTimer < viewSwagStore.swipeTapMaxTime)
		{
			viewSwagStore.Swipe(-viewSwagStore.swipeTapStrenght);
		}
	}

	private void Swipe()
	{
		int val = 0;

		if (swipeLeft)
		{
			val += 1;
		}

		if (swipeRight)
		{
			val -= 1;
		}

		// The timer keeps running while the direction stays the same, so holding left for 0.3 s
		// passes 0.3 to SwipeLeftSmooth; any change resets it to 0.
		swipeTimer += Time.deltaTime;

		if (val != swipeValue)
		{
			swipeTimer = 0;
			swipeValue = val;
		}
		
		if (val == 0)
		{
			return;
		}

		if (swipeValue < 0)
		{
			viewSwagStore.SwipeRightSmooth(swipeTimer);
		}
		else if (swipeValue > 0)
		{
			viewSwagStore.SwipeLeftSmooth(swipeTimer);
		}
	}

	private void TryBuySet(string unibillID)
	{
		ClearButtonCallbacks();

        PurchasableItem item = Unibiller.GetPurchasableItemById(unibillID);

        // Success and failure both reopen the store with Icon.NEXT and without the ad discount
        // item.
        Action onSucesss = delegate
		{
			ChangeState(new StateSwagStore(returnToState, discountItem, unlocks, Icon.NEXT));
		};

		Action onFail = delegate
		{
			ChangeState(new StateSwagStore(returnToState, discountItem, unlocks, Icon.NEXT));
		};

	    ChangeState(new StateStoreTryBuy("StateSwagStore", item, onSucesss, onFail, onFail));

	}

	private void TryBuyCurrentPreviewItem()
	{
		SwagItem previewItem = viewSwagStore.inventory.previewItem;

		if (previewItem == null)
		{
			Debug.LogWarning("Managed to request buy on item null");
			return;
		};

		// The balance is read before the debit so the ticker animates from the old amount to the
		// new one; with 120 gold and a cost of 50 it runs from 120 to 70. A failed debit leads to
		// the gold store.
		int checkGold = (int)Unibiller.GetCurrencyBalance("Gold");

		if (Unibiller.DebitBalance("Gold", viewSwagStore.inventory.GetCost(previewItem)))
		{
			int newGold = (int)Unibiller.GetCurrencyBalance("Gold");

			viewSwagStore.tickingCurrentGold.SetRange(checkGold, newGold);
			viewSwagStore.sequenceDecreaseGold.Play();

			viewSwagStore.inventory.Buy(previewItem);

			viewGameRunning.PlayDecreaseGold(checkGold, newGold);
		}
		else
		{
			GotoGoldStore();
		}
	}

	private void GotoGoldStore()
	{
		ClearButtonCallbacks();
		// The return state is a new store built from all of this instance's arguments, and the
		// wallpaper and store views are handed on.
		ChangeState(new StateAskBuyGold(string.Empty, new StateSwagStore(returnToState, discountItem, unlocks, icon, adDiscountItem), new View[] { viewWallPaper, viewSwagStore }));
	}

	public void OnEnableLeft()
	{
		// Pressing the button or sliding onto it starts the swipe; releasing inside or outside, or
		// sliding off, stops it.
		viewSwagStore.buttonLeft.onPressed = viewSwagStore.buttonLeft.onSlideIn = delegate(FingerSession finger) { StartSwipeLeft(); };
		viewSwagStore.buttonLeft.onReleaseInside = viewSwagStore.buttonLeft.onReleaseOutside = viewSwagStore.buttonLeft.onSlideOut = delegate(FingerSession finger) { StopSwipeLeft(); };
	}

	public void OnDissableLeft()
	{
		viewSwagStore.buttonLeft.onPressed = delegate(FingerSession finger) { };
		viewSwagStore.buttonLeft.onSlideIn = delegate(FingerSession finger) { };
		viewSwagStore.buttonLeft.onReleaseInside = delegate(FingerSession finger) { };
		viewSwagStore.buttonLeft.onSlideOut = delegate(FingerSession finger) { };

		// Dropping the held flag stops Swipe from pushing once the arrow goes away.
		swipeLeft = false;
	}

	public void OnEnableRight()
	{
		viewSwagStore.buttonRight.onPressed = viewSwagStore.buttonRight.onSlideIn = delegate(FingerSession finger) { StartSwipeRight(); };
		viewSwagStore.buttonRight.onReleaseInside = viewSwagStore.buttonRight.onReleaseOutside = viewSwagStore.buttonRight.onSlideOut = delegate(FingerSession finger) { StopSwipeRight(); };
	}

	public void OnDissableRight()
	{
		viewSwagStore.buttonRight.onPressed = delegate(FingerSession finger) { };
		viewSwagStore.buttonRight.onSlideIn = delegate(FingerSession finger) { };
		viewSwagStore.buttonRight.onReleaseInside = delegate(FingerSession finger) { };
		viewSwagStore.buttonRight.onSlideOut = delegate(FingerSession finger) { };

		swipeRight = false;
	}

	/// <summary>
	/// Every path that leaves the store (exit, gold store, set purchase) calls this first, so
	/// presses during transitions do nothing.
	/// </summary>
	private void ClearButtonCallbacks()
	{
		viewSwagStore.buttonWatchAd.onReleaseInside = delegate(FingerSession finger) { };

		viewSwagStore.buttonBuy.onReleaseInside = delegate(FingerSession finger) { };

		viewSwagStore.buttonExit.onReleaseInside = delegate(FingerSession finger) { };

		viewSwagStore.buttonGold.onReleaseInside = delegate(FingerSession finger) { };

		viewSwagStore.buttonLeft.onPressed = delegate(FingerSession finger) { };
		viewSwagStore.buttonLeft.onSlideIn = delegate(FingerSession finger) { };
		viewSwagStore.buttonLeft.onReleaseInside = delegate(FingerSession finger) { };
		viewSwagStore.buttonLeft.onSlideOut = delegate(FingerSession finger) { };

		viewSwagStore.buttonRight.onPressed = delegate(FingerSession finger) { };
		viewSwagStore.buttonRight.onSlideIn = delegate(FingerSession finger) { };
		viewSwagStore.buttonRight.onReleaseInside = delegate(FingerSession finger) { };
		viewSwagStore.buttonRight.onSlideOut = delegate(FingerSession finger) { };
	}

	private void BeginSwipe(FingerSession pSession)
	{
		if (pSession == null || Application.platform == RuntimePlatform.PS4)
		{
			return;
		}

		currentSwipeFinger = pSession;
		swipeWarmup = 0;
		swipeSpeedFinger = 0;

		var from = currentSwipeFinger.GetPosition();
		// The start is sampled here so the first delta in Update is measured from the touch point,
		// not from the previous drag.
		previousFingerPosX = from.x;

		var world = viewSwagStore.GetComponent<Camera>().ScreenToWorldPoint(from);
		previousFingerWorldPosX = world.x;

		viewSwagStore.DissableArrows();
	}

	private void EndSwipe(FingerSession pSession)
	{
		// Releases from any finger other than the one dragging are ignored; resetting the decay
		// timer starts the decay from swipeSpeedFinger.
		if (pSession != currentSwipeFinger)
		{
			return;
		}

		swipeDecayTimer = 0;
		currentSwipeFinger = null;

		viewSwagStore.EnableArrows();
	}

	private void OnWatchAd(FingerSession fingerSession)
	{

	}
}
