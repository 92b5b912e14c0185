/*
 * An animated trap that toggles between the Up and Down states on beat ticks, much like the
 * swinging trap. down is taken from startState on validation and Reset. Each tick flips it and,
 * while activated, snaps the animator to the new state. IsBeatTrue reads ahead by the offset of
 * the state opposite the current one, and counts waitBeats down while it exceeds that offset.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Signals;

public class TrapUpDown : TickReceiverAnimator
{
	const string UP_STATE = "Up";
	const string DOWN_STATE = "Down";

	int upStateHash;

	bool down;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		upStateHash = Animator.StringToHash(string.Format("Base Layer.{0}", UP_STATE));

		down = (startState == DOWN_STATE);
	}

	protected override bool IsBeatTrue()
	{

		int offset;

		if (down)
		{
			offset = GetBeatOffset(UP_STATE);
		}
		else
		{
			offset = GetBeatOffset(DOWN_STATE);
		}

		if (waitBeats > offset)
		{
			// Each call while waiting uses up one beat and reports false.
			waitBeats--;
			return false;
		}
		else
		{
			bool beatTrue = beatPattern.pattern[GetWrappedBeatIndex(offset + beatPatternIndex)];

			return beatTrue;
		}



	}

	public override void Reset()
	{
		base.Reset();

		down = (startState == DOWN_STATE);
	}

	protected override void OnActivate()
	{
		if (down)
		{
			SetDown();
		}
		else
		{
			SetUp();
		}
	}

	protected override void OnDeactivate()
	{
		
	}

	protected override void OnTickSignal(RenvaTra.Signals.SignalObject signal, int beatPatternIndex)
	{
		// The flag flips even while inactive, so the trap keeps following the beat and OnActivate
		// resumes on the current state.
		down = !down;

		if (activated)
		{
			if (down)
			{
				SetDown();
			}
			else
			{
				SetUp();
			}
		}
	}

	void SetDown()
	{
		animator.CrossFade(DOWN_STATE, 0f, 0, 0);
		down = true;
	}

	void SetUp()
	{
		animator.CrossFade(UP_STATE, 0f, 0, 0);
		down = false;
	}
}
