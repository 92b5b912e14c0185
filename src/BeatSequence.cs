using System;
using System.Collections.Generic;

using RenvaTra.ProgrammableValidation;
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;
using UnityEngine;

[Serializable]
public class BeatSequence : PVMonoBehaviour
{
	[SerializeField]
	public AnimationCurve transitionCurve = AnimationCurve.Linear(0, 0, 1, 1);	

	public Transform moveTransform;

	[Serializable]
	public struct BeatSequenceElement {
		public Transform target;
        public int beatAtomTransitionDuration;
        public int beatAtomPauseDuration;
		
		public BeatSequenceElement(Transform target, int beatAtomTransitionDuration, int beatAtomPauseDuration) {
			this.target = target;
			this.beatAtomTransitionDuration = beatAtomTransitionDuration;
			this.beatAtomPauseDuration = beatAtomPauseDuration;
		}
	}

	public List<BeatSequenceElement> elements = new List<BeatSequenceElement>();
	private Action onComplete;

    private bool isPlaying = false;

	ChainReaction chain = new ChainReaction();

	protected override void OnValidation( OperationResultHandler pHandler ) {
		AssertNotNull( moveTransform, "MoveTransform" );
	}

	// This method animates to the given position by setting moveTransform.localPosition to
	// the negative value of the target transforms localposition from BeatSequence.elements. We do this because we are
	// moving another transform inside of a masked area - therefor we dont actually move BeatSequence.Transform.
	//
	// There is also an issue with UI pivot & axis combined with non uniform scale, so we cant use world rotation space either!

    public void Play(Action onComplete) {
		this.onComplete = onComplete;

		// Targets are negated because the content inside the mask moves opposite to the point that
		// should come into view.
		var targets = new Vector2[elements.Count];
		for(int i = 0; i < targets.Length;i++) {
			targets[i] = ( elements[i].target.localPosition ) * -1;
		}
        SampleStart();

		// Delays are counted in beat atoms; a pause of 36 atoms lasts 36 * 5/36 = 5 seconds.
		const float c_beatAtommDivisionLength = 5.0f/36.0f;

		chain.Clear();
		// Each of the first Count - 1 elements pauses and then moves to the following target; the
		// last one only pauses before completion.
		for( int i = 0; i < elements.Count - 1; i++) {
			// Copied so each lambda captures its own index rather than the shared loop variable.
			int savedIndex = i;
			chain.AddDelay( elements[ savedIndex ].beatAtomPauseDuration * c_beatAtommDivisionLength );
			chain.Add(
                new ChainReactionLerpEvent<float>( 0.0f, 1.0f, elements[ savedIndex ].beatAtomTransitionDuration * c_beatAtommDivisionLength,
						Mathf.Lerp,
						lerpValue => {
							// The curve gives the share of the step from this target to the next.
							moveTransform.localPosition = targets[savedIndex] + transitionCurve.Evaluate( lerpValue ) * ( targets[savedIndex+1] - targets[savedIndex] );
						}
					)
				);
		}
		
		chain.AddDelay( elements[ elements.Count - 1 ].beatAtomPauseDuration * c_beatAtommDivisionLength );
		chain.AddAction( OnComplete );

        isPlaying = true;
	}

    public void SampleStart() {
        // Needs at least one element with a target, or the index fails.
        moveTransform.localPosition = ( elements[0].target.localPosition ) * -1;
    }

	/// <summary>
	/// Stops the chain and still calls the completion callback at once.
	/// </summary>
	public void Finish() {
        Stop();
        OnComplete();
	}

    public void Stop() {
        isPlaying = false;
        chain.Clear();
    }

	private void OnComplete() {
		if ( onComplete != null ) {
			onComplete();
		}
	}

	void Update() {
        if ( isPlaying ) {
			chain.Update();
		}
	}
}
