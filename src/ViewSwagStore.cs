using UnityEngine;
using System;
using RenvaTra.MultiTouch;
using Sequences;

/// <summary>
/// The swag store: a strip of item buttons that slides sideways between its end buttons, arrow
/// buttons that are offered only while the strip can move their way, the buy, gold and exit
/// buttons, and the gold counter.
/// </summary>
public class ViewSwagStore : View
{
	#region Data (Consider as serialized)
	public SwagInventory inventory;

	/// <summary>
	/// Seconds between one unlock and the next swipe of the unlock chain.
	/// </summary>
	public float unlockDelay = 1f;

	/// <summary>
	/// Seconds that SwipeTo takes to bring an item to the middle.
	/// </summary>
	public float swipeToTime = 0.5f;

	/// <summary>
	/// How far a finger moves before the strip follows it, so a tap does not scroll.
	/// </summary>
	public float swipeWarmupDeadzone = 5f;

	/// <summary>
	/// After release the strip slows from the finger's speed to rest over swipeDecayTime seconds
	/// along swipeDecayCurve (0 to 1).
	/// </summary>
	public float swipeDecayTime = 0.5f;
	public AnimationCurve swipeDecayCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	/// <summary>
	/// Arrows: a press jumps by swipeInitialJumpStrenght, a release within swipeTapMaxTime adds
	/// swipeTapStrenght, and a longer hold slides at swipeHoldSpeed units a second.
	/// </summary>
	public float swipeInitialJumpStrenght = 20f;
	public float swipeTapMaxTime = 0.2f;
	public float swipeTapStrenght = 100f;
	public float swipeHoldSpeed = 600f;
	#endregion

	#region Data (Consider as public)
	public SelectableButton buttonExit;
	public InputListener buttonBuy;
	public InputListener buttonGold;
	public InputListener buttonWatchAd;
	public DefaultButton buttonLeft;
	public DefaultButton buttonRight;
	public InputListener buttonBackground;

	public MeshRenderer iconNext;
	public MeshRenderer iconCake;
	public MeshRenderer iconHome;

	public TickingTk2dText tickingCurrentGold;
	public SwagStoreItemButton[] swagButtons = new SwagStoreItemButton[0];
	public SelectionMarker selectionMarker;
	public SequencePlayer sequenceDecreaseGold;

	/// <summary>
	/// Raised when an arrow becomes usable or stops being usable.
	/// </summary>
	[NonSerialized] public Action onEnableLeft;
	[NonSerialized] public Action onDissableLeft;
	[NonSerialized] public Action onEnableRight;
	[NonSerialized] public Action onDissableRight;

	[HideInInspector]
	public bool arrowsDissabled;
	#endregion

	#region Data (Consider as private)
	SequencePlayer sequenceIncreaseGold;
	Transform strip;

	bool leftEnabled;
	bool rightEnabled;

	float swipeToFrom;
	float swipeToTarget;
	float swipeToTimer = -1f;
	#endregion

	protected override void OnValidateView(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		AssertNotNull(inventory, "inventory");

		buttonExit = GetElement<SelectableButton>("*/ButtonExit");
		buttonBuy = GetElement<InputListener>("*/ButtonBuy");
		buttonGold = GetElement<InputListener>("*/ButtonGold");
		buttonWatchAd = GetElement<InputListener>("*/ButtonWatchAd");
		buttonLeft = GetElement<DefaultButton>("*/ButtonLeft");
		buttonRight = GetElement<DefaultButton>("*/ButtonRight");
		buttonBackground = GetElement<InputListener>("*/ButtonBackground");

		iconNext = GetElement<MeshRenderer>("*/IconNext");
		iconCake = GetElement<MeshRenderer>("*/IconCake");
		iconHome = GetElement<MeshRenderer>("*/IconHome");

		tickingCurrentGold = GetElement<TickingTk2dText>("*/GoldOwned");
		selectionMarker = GetElement<SelectionMarker>("*/SelectionMarker");
		sequenceDecreaseGold = GetElement<SequencePlayer>("_Sequences/SequenceDecreaseGold");
		sequenceIncreaseGold = GetElement<SequencePlayer>("_Sequences/SequenceIncreaseGold");

		strip = GetElement<Transform>("*/ItemStrip");
		swagButtons = strip.GetComponentsInChildren<SwagStoreItemButton>(true);
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}

	/// <summary>
	/// Moves the strip on towards the target of SwipeTo.
	/// </summary>
	protected override void UpdateView()
	{
		if (swipeToTimer < 0f)
		{
			return;
		}

		swipeToTimer += Time.deltaTime;

		float progress = swipeToTime > 0f ? swipeToTimer / swipeToTime : 1f;

		SetStripPosition(Mathf.Lerp(swipeToFrom, swipeToTarget, progress));

		if (progress >= 1f)
		{
			swipeToTimer = -1f;
		}
	}

	#region Arrows
	/// <summary>
	/// Takes both arrows away, e.g. while a finger drags the strip.
	/// </summary>
	public void DissableArrows()
	{
		arrowsDissabled = true;
		UpdateArrows();
	}

	/// <summary>
	/// Offers each arrow again if the strip can move its way.
	/// </summary>
	public void EnableArrows()
	{
		arrowsDissabled = false;
		UpdateArrows();
	}

	/// <summary>
	/// Left slides the strip towards positive x, showing the items on the left; it ends when the
	/// first button is in the middle, and right ends at the last one.
	/// </summary>
	void UpdateArrows()
	{
		float position = strip.localPosition.x;

		bool left = !arrowsDissabled && position < maxPosition;
		bool right = !arrowsDissabled && position > minPosition;

		if (left != leftEnabled)
		{
			leftEnabled = left;
			Raise(left ? onEnableLeft : onDissableLeft);
		}

		if (right != rightEnabled)
		{
			rightEnabled = right;
			Raise(right ? onEnableRight : onDissableRight);
		}
	}

	void Raise(Action action)
	{
		if (action != null)
		{
			action();
		}
	}
	#endregion

	#region Swiping
	/// <summary>
	/// The x of the item's button on the strip; the strip at minus that x shows the item in the
	/// middle.
	/// </summary>
	public float GetXPositionOfItemButton(SwagItem item)
	{
		SwagStoreItemButton button = Array.Find(swagButtons, b => b.item == item);

		return button.transform.localPosition.x;
	}

	/// <summary>
	/// Seconds until a SwipeTo started now has arrived.
	/// </summary>
	public float GetUnlockSwipeWait()
	{
		return swipeToTime;
	}

	/// <summary>
	/// Slides the strip to x over swipeToTime seconds.
	/// </summary>
	public void SwipeTo(float x)
	{
		swipeToFrom = strip.localPosition.x;
		swipeToTarget = Mathf.Clamp(x, minPosition, maxPosition);
		swipeToTimer = 0f;
	}

	/// <summary>
	/// Moves the strip by delta, within its ends; a move stops any SwipeTo.
	/// </summary>
	public void Swipe(float delta)
	{
		if (delta == 0f)
		{
			return;
		}

		swipeToTimer = -1f;
		SetStripPosition(strip.localPosition.x + delta);
	}

	/// <summary>
	/// Slides left while the left arrow is held longer than a tap.
	/// </summary>
	public void SwipeLeftSmooth(float heldTime)
	{
		if (heldTime > swipeTapMaxTime)
		{
			Swipe(swipeHoldSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Slides right while the right arrow is held longer than a tap.
	/// </summary>
	public void SwipeRightSmooth(float heldTime)
	{
		if (heldTime > swipeTapMaxTime)
		{
			Swipe(-swipeHoldSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// The strip's x with the last button in the middle.
	/// </summary>
	float minPosition
	{
		get
		{
			float min = 0f;
			for (int i = 0; i < swagButtons.Length; i++)
			{
				float x = -swagButtons[i].transform.localPosition.x;
				if (i == 0 || x < min)
				{
					min = x;
				}
			}
			return min;
		}
	}

	/// <summary>
	/// The strip's x with the first button in the middle.
	/// </summary>
	float maxPosition
	{
		get
		{
			float max = 0f;
			for (int i = 0; i < swagButtons.Length; i++)
			{
				float x = -swagButtons[i].transform.localPosition.x;
				if (i == 0 || x > max)
				{
					max = x;
				}
			}
			return max;
		}
	}

	void SetStripPosition(float x)
	{
		Vector3 position = strip.localPosition;
		position.x = Mathf.Clamp(x, minPosition, maxPosition);
		strip.localPosition = position;

		if (!arrowsDissabled)
		{
			UpdateArrows();
		}
	}
	#endregion

	#region Gold
	/// <summary>
	/// Counts the gold shown from from up to to.
	/// </summary>
	public void PlayIncreaseGold(int from, int to)
	{
		if (sequenceIncreaseGold.isPlaying)
		{
			sequenceIncreaseGold.Stop();
		}
		tickingCurrentGold.SetRange(from, to);
		sequenceIncreaseGold.Play();
	}
	#endregion
}
