/*
 * Replays a legacy Animation from its start on each beat the pattern marks true, with the pattern
 * picked at random from beatPatterns in Start.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class TickReceiverLegacyAnimations : TickReceiverBase
{
	#region members

	public BeatPatternDatabase[] beatPatterns;
    
    private Animation animation;

	#endregion
	
	#region implementation of PVMonobehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		animation = this.GetElement<Animation>();
		this.AssertNotNull(animation, "Legacy Animation");
	}

	#endregion

	#region private methods

	void Start()
    {
		beatPattern = beatPatterns[UnityEngine.Random.Range(0, beatPatterns.Length)];
    }

	#endregion
	#region implementation of ISignalReceiver

	public override void Reset()
	{
		// Only the pattern position is rewound; the animation itself is left as it is.
		beatPatternIndex = 0;
	}

	#endregion
	
	#region implementation of TickReceiverBase

	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{
		// Stop rewinds a playing clip, so Play restarts it on every beat instead of carrying on.
		if (animation.isPlaying)
		{
			animation.Stop();
		}
		
		animation.Play();
	}

	#endregion
}
