/*
 * An animated trap that swings between left and right on beat ticks. left tracks the current side;
 * it is set from startState on validation and Reset. Each tick flips left and, while activated,
 * jumps the animator to the matching swing state. IsBeatTrue reads ahead in the beat pattern by
 * the offset of the swing opposite the current side, and uses waitBeats to hold off after a true
 * beat.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.Signals;

public class TrapSwinging : TickReceiverAnimator
{
	const string BASE_LAYER = "Base Layer.";

	const string IDLE_RIGHT_STATE = "IdleRight";
	const string IDLE_LEFT_STATE = "IdleLeft";
	const string SWING_RIGHT_STATE = "SwingRight";
	const string SWING_LEFT_STATE = "SwingLeft";

	int idleRightStateHash;
	int swingRightStateHash;

	bool left;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		idleRightStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, IDLE_RIGHT_STATE));
		swingRightStateHash = Animator.StringToHash(string.Format("{0}{1}", BASE_LAYER, SWING_RIGHT_STATE));

		left = (startState == IDLE_LEFT_STATE || startState == SWING_LEFT_STATE);
	}

	public override void Reset()
	{
		base.Reset();

		left = (startState == IDLE_LEFT_STATE || startState == SWING_LEFT_STATE);
	}

	protected override bool IsBeatTrue()
	{
		int offset;

		if (left)
		{
			offset = GetBeatOffset(SWING_RIGHT_STATE);
		}
		else
		{
			offset = GetBeatOffset(SWING_LEFT_STATE);
		}

		// While waitBeats exceeds the offset, it counts down and reports no beat. If a true beat
		// set waitBeats to 3 and the next offset is 1, two calls return false (3 to 2, then 2 to
		// 1) before the pattern is read again.
		if (waitBeats > offset)
		{
			waitBeats--;
			return false;
		}
		else
		{
			// Reads the pattern offset beats ahead of the current index.
			bool beatTrue = beatPattern.pattern[GetWrappedBeatIndex(offset + beatPatternIndex)];

			if (beatTrue)
			{
				waitBeats = offset;
			}

			return beatTrue;
		}
	}

	protected override void OnActivate()
	{
		if (left)
		{
			SetLeft();
		}
		else
		{
			SetRight();
		}
	}

	protected override void OnDeactivate()
	{

	}

	protected override void OnTickSignal(RenvaTra.Signals.SignalObject signal, int beatPatternIndex)
	{
		left = !left;

		if (activated)
		{
			if (left)
			{
				SetLeft();
			}
			else
			{
				SetRight();
			}
		}
	}

	void SetLeft()
	{
		left = true;
		// CrossFade with zero duration at normalized time 0 restarts the state on layer 0
		// immediately from its start.
		animator.CrossFade(SWING_LEFT_STATE, 0f, 0, 0);
	}

	void SetRight()
	{
		left = false;
		animator.CrossFade(SWING_RIGHT_STATE, 0f, 0, 0);
	}
}
