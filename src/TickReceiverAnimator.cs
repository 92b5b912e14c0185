/*
 * Base for tick receivers that drive an Animator. Start fills startState from states[selected]
 * when it is empty, then calls Reset, which clears the beat counters, jumps the animator to
 * startState and deactivates it. Activate and Deactivate toggle the animator and call hooks that
 * subclasses override. Beat offsets come from two parallel arrays: a state name in
 * beatPatternOffsetStates matches the number at the same position in beatPatternOffsets.
 */
using System.Collections.Generic;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class TickReceiverAnimator : TickReceiverBase
{
	#region members

	protected const string BASE_LAYER = "Base Layer.";
	private const float ANIMATION_FRAMES_OVERFLOW_LIMIT = 1f;

	[HideInInspector] 
	public int selected;

	[HideInInspector] 
	public string[] states;

	[HideInInspector] 
	public Animator animator;
	
	[SerializeField]
	private string[] beatPatternOffsetStates;
	[SerializeField]
	private bool deactivationEnabled = true;
	[SerializeField]
	private int[] beatPatternOffsets;
	
	[HideInInspector]
	public string startState = string.Empty;
	protected int waitBeats;

	#endregion
	
	#region implementation of PVMonobehaviour
	protected bool activated { get; private set; }

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		
		animator = this.GetElement<Animator>();
		
		if (string.IsNullOrEmpty(startState) && states.Length > 0)
		{
			startState = states[selected];
		}
	}

	public void Activate()
	{
		animator.enabled = true;
		activated = true;
		OnActivate();
	}

	protected virtual void OnActivate()
	{
		Debug.LogWarning(string.Format("OnActivate not implemented on {0}", name));
	}

	public void Deactivate()
	{
		// With deactivationEnabled off, the animator keeps running and activated is left
		// unchanged.
		if (!deactivationEnabled)
		{
			return;
		}
		animator.enabled = false;
		activated = false;
		OnDeactivate();
	}
	
	protected virtual void OnDeactivate()
	{
		Debug.LogWarning(string.Format("OnDeactivate not implemented on {0}", name));
	}

	#endregion
	#region private methods
	
	private string[] GetAllStates(Animator pAnimator)
	{
		List<string> states = new List<string>();
		
		return states.ToArray();
	}
	void Start()
	{
		if (string.IsNullOrEmpty(startState))
		{
			startState = states[selected];
		}
		
		Reset();
	}
	
	private void UpdatePatternOffset(Animator pAnimator)
	{
	}

	#endregion
	#region implementation of ISignalReceiver

	public override void Reset()
	{
		waitBeats = 0;
		beatPatternIndex = 0;
		// Zero transition time on layer 0 at normalized time 0 jumps to the start of startState at
		// once.
		animator.CrossFade(startState, 0f, 0, 0f);
		// Reset ends deactivated unless deactivation is disabled, so the receiver stays idle until
		// Activate is called.
		Deactivate();
	}

	protected int GetOffsetForAnimation(string animatorStateName)
	{
		return beatPatternOffsets[beatPatternOffsetStates.IndexOf(animatorStateName)];
	}

	protected int GetOffsetBeatPatternIndex(string animatorStateName, int index)
	{
		if(beatPatternOffsetStates.Length == 0)
		{
			Debug.LogWarning(string.Format("No beat offset for {0}. Beat offset array is empty.", animatorStateName));
			return index;
		}
		
		int offsetBeatIndex = index + GetBeatOffset(animatorStateName);
		return GetWrappedBeatIndex(offsetBeatIndex);
	}
	
	public int GetWrappedBeatIndex(int index)
	{
		// Subtracts the pattern length until the index fits; for example, length 8 turns 19 into
		// 3. Negative indices pass through unchanged, and the pattern must not be empty.
		while (index >= beatPattern.pattern.Length)
		{
			index -= beatPattern.pattern.Length;
		}
		return index;
	}
	
	public int GetBeatOffset(string animatorStateName)
	{
		return beatPatternOffsets[beatPatternOffsetStates.IndexOf(animatorStateName)];
	}


	#endregion
	#region animator methods
	
	protected override bool IsBeatTrue ()
	{
		return base.IsBeatTrue ();
	}

	#endregion
	
	#region implementation of TickReceiverBase

	/// <summary>
	/// Does nothing on a true beat; subclasses provide the reaction.
	/// </summary>
	protected override void OnTickSignal(SignalObject signal, int beatPatternIndex)
	{

	}

	#endregion
}
