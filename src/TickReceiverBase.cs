/*
 * Base for components that act on beats. OnTick asks IsBeatTrue about the current pattern
 * position, calls OnTickSignal when it passes, then advances the position, wrapping to 0 at the
 * pattern's end. Subclasses override IsBeatTrue to add conditions.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public abstract class TickReceiverBase : PVMonoBehaviour, ITickReceiver
{
	#region members

	protected int beatPatternIndex;

	public BeatPatternDatabase beatPattern;


	#endregion
	#region implementation of PVMonobehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		this.AssertNotNull(beatPattern, "beatPattern");
	}
	
	#endregion
	#region implementation of ITickReceiver


	public void OnTick(SignalObject signal)
	{
		if (IsBeatTrue())
		{
			OnTickSignal(signal, beatPatternIndex);
		}

		// The index advances after the check, so OnTickSignal sees the position that was tested;
		// with length 4 it runs 0, 1, 2, 3, 0.
		if (++beatPatternIndex >= beatPattern.pattern.Length)
		{
			beatPatternIndex = 0;
		}
	}
	
	#endregion
	#region beat methods
	
	protected virtual bool IsBeatTrue()
	{
		return beatPattern.pattern[beatPatternIndex];
	}

	#endregion
	#region abstract methods
	
	public abstract void Reset();
	protected abstract void OnTickSignal(SignalObject signal, int beatPatternIndex);

	#endregion
}
