/*
 * Shows and hides one MeshRenderer in time with a beat pattern. Start replaces the pattern with
 * one picked at random from beatPatterns, Reset restores the visibility set by showAtStart, and
 * each beat the pattern marks true flips the renderer.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class EnvironmentMeshToggler : TickReceiverBase
{
	#region members

	private const string ON_STATE = "On";
	private const string OFF_STATE = "Off";

	public BeatPatternDatabase[] beatPatterns;
    
    private MeshRenderer meshRenderer;

	[SerializeField]
    private bool showAtStart = true;

	#endregion
	
	#region implementation of PVMonobehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		meshRenderer = this.GetElement<MeshRenderer>();
	}

	#endregion
	#region private methods

	void Start()
    {
		// Integer Random.Range excludes its upper bound, so every entry can be picked; an empty
		// array makes the index throw.
		beatPattern = beatPatterns[UnityEngine.Random.Range(0, beatPatterns.Length)];
    }

	#endregion
	#region implementation of ISignalReceiver

	public override void Reset()
	{
		meshRenderer.enabled = showAtStart;
	}

	#endregion
	
	#region implementation of TickReceiverBase

	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{
		// Flips rather than sets, so visibility depends on how many true beats have passed since
		// Reset.
		meshRenderer.enabled = !meshRenderer.enabled;
	}

	#endregion
}
