/*
 * A buy-flags view that, in OnValidateView, looks up its two buttons, three text meshes, the ad
 * animation, the buy-button group, two ticking counters and two sequence players by path and
 * stores them in public fields. It reports a failed result through pResultHandler when AdAnimation
 * lacks a clip named animationMaxedLoop. Enabling and disabling the view do nothing.
 */
using UnityEngine;

using RenvaTra.MultiTouch;

using RenvaTra;

using Sequences;
using Sequences.Actions;

public class ViewAskBuyFlags : View 
{
	public string animationMaxedLoop;
	
	public InputListener buttonIncreaseMax;
	public InputListener buttonBack;
	
	public tk2dTextMesh textMaxFlagCost;
	public tk2dTextMesh textIncreaseNumber;
	public tk2dTextMesh textShowIncreasedNumber;	
	
	public Animation adAnimation;
	public GameObject groupBuyButton;

	public TickingTk2dText textFlagsCurrent;
	public TickingTk2dText textFlagsMax;
	
	public SequencePlayer sequenceAdLoop;
	public SequencePlayer sequenceJuice;
	public AnimationAction animationInLoop;
	
	protected override void OnValidateView(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		buttonIncreaseMax	= GetElement<InputListener>("*/ButtonIncreaseMax");
		buttonBack			= GetElement<InputListener>("*/ButtonBack");
		
		textMaxFlagCost				= GetElement<tk2dTextMesh>("*/TextMaxFlagCost");
		textIncreaseNumber			= GetElement<tk2dTextMesh>("*/IncreaseNumber");
		textShowIncreasedNumber 	= GetElement<tk2dTextMesh>("*/ShowIncreasedNumber");
		
		adAnimation 		= GetElement<Animation>("*/AdAnimation");	
		
		// The check runs only when AdAnimation was found. The handler receives success false with
		// a message naming the clip and the animation, and the lookups below still continue.
		if(adAnimation != null && adAnimation.GetClip(animationMaxedLoop) == null)
		{
			pResultHandler(new RenvaTra.InCommon.OperationResultMessage{success = false, source = this, message = string.Format("animation {0} doesn't excist in animator {1}", animationMaxedLoop, adAnimation.name)});
		}

		// The group is looked up as a Transform and only its GameObject is kept. If the lookup
		// fails, groupBuyButton keeps its previous value.
		Transform buyButtonTransform = GetElement<Transform>("*/GroupButtonBuy");
		if(buyButtonTransform != null)
		{
			groupBuyButton = buyButtonTransform.gameObject;
		}
		
		textFlagsCurrent = GetElement<TickingTk2dText>("*/TextFlagsCurrent");
		textFlagsMax = GetElement<TickingTk2dText>("*/TextFlagsMax");
		
		sequenceAdLoop = GetElement<SequencePlayer>("_Sequences/SequenceAdLoop");
		sequenceJuice = GetElement<SequencePlayer>("_Sequences/SequenceJuice");
		if(sequenceAdLoop != null)
		{
			// Takes the first AnimationAction found on or under the ad-loop sequence. If that
			// sequence is missing, the field keeps its previous value, and the assert below checks
			// whichever value remains.
			animationInLoop = sequenceAdLoop.GetComponentInChildren<AnimationAction>();
		}
		
		AssertNotNull(animationInLoop, "animationInLoop");
	}
	
	protected override void OnViewEnabled()
	{
	}
	
	protected override void OnViewDisabled()
	{	
	}
}
