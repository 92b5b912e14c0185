/*
 * Shows and hides a set of renderers in time with a beat pattern. Start picks a random pattern
 * from beatPatterns, Reset sets every renderer to showAtStart, and each true beat flips each
 * renderer.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class EnvironmentRendererArrayToggler : TickReceiverBase
{
	#region members

	private const string ON_STATE = "On";
	private const string OFF_STATE = "Off";

	public BeatPatternDatabase[] beatPatterns;

    [SerializeField]
    private Renderer[] renderers;

	[SerializeField]
    private bool showAtStart = true;

	#endregion

	#region implementation of PVMonobehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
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
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = showAtStart;
		}
	}

	#endregion
	
	#region implementation of TickReceiverBase

	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			// Each renderer is flipped from its own current state, so renderers that differ stay
			// out of phase until Reset aligns them.
			renderers[i].enabled = !renderers[i].enabled;
		}
	}

	#endregion
}
