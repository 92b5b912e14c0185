/*
 * Binds the ending, transition and credits sequences and the continue button by path when the view
 * is validated.
 */
using UnityEngine;
using RenvaTra.MultiTouch;
using Sequences;

public class ViewGameFinished : View
{
	public SequencePlayer sequenceEnding;
	public SequencePlayer sequenceTransition;
	public SequencePlayer sequenceCredits;
	public InputListener buttonContinue;

	protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		sequenceEnding = GetElement<SequencePlayer>("_Sequences/SequenceEnding");
		sequenceTransition = GetElement<SequencePlayer>("_Sequences/SequenceTransition");
		sequenceCredits = GetElement<SequencePlayer>("_Sequences/SequenceCredits");
		buttonContinue = GetElement<InputListener>("*/ButtonContinue");
	}

	/// <summary>
	/// Both hooks are empty, so enabling or disabling this view by itself starts or stops none of
	/// the sequences.
	/// </summary>
	protected override void OnViewEnabled ()
	{
		
	}

	protected override void OnViewDisabled ()
	{

	}
}
