using UnityEngine;

using RenvaTra.MultiTouch;

using RenvaTra;
using Sequences;
using Sequences.Actions;

public class ViewAskBuyLives : View 
{
	public string animationMaxedLoop;
	
	public InputListener buttonBuy;
	public InputListener buttonBack;
	
	public tk2dTextMesh textMaxLivesCost;
	public tk2dTextMesh textIncreaseNumber;
	public tk2dTextMesh textShowIncreasedNumber;	
	public GlobalizedUpgradeText textLifeUpgrade;
	
	public Animation adAnimation;
	public GameObject groupBuyButton;

	public TickingTk2dText textLivesCurrent;
	public TickingTk2dText textLivesMax;
	
	public SequencePlayer sequenceAdLoop;
	public SequencePlayer sequenceJuice;
	public AnimationAction animationInLoop;
	
	protected override void OnValidateView(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		buttonBuy		= GetElement<InputListener>("*/ButtonBuy");
		buttonBack		= GetElement<InputListener>("*/ButtonBack");
		
		textMaxLivesCost	= GetElement<tk2dTextMesh>("*/TextMaxLivesCost");
		textIncreaseNumber	= GetElement<tk2dTextMesh>("*/IncreaseNumber");
		textShowIncreasedNumber = GetElement<tk2dTextMesh>("*/ShowIncreasedNumber");
		textLifeUpgrade = GetElement<GlobalizedUpgradeText>("*/Max Count");
		
		adAnimation = GetElement<Animation>("*/AdAnimation");
		
		// The clip check runs only when AdAnimation was found, and a failure is reported without
		// stopping the lookups that follow.
		if(adAnimation != null && adAnimation.GetClip(animationMaxedLoop) == null)
		{
			pResultHandler(new RenvaTra.InCommon.OperationResultMessage{success = false, source = this, message = string.Format("animation {0} doesn't excist in animator {1}", animationMaxedLoop, adAnimation.name)});
		}

		// Only the GameObject of the found Transform is stored. When the lookup fails,
		// groupBuyButton is left unchanged.
		Transform buyButtonTransform = GetElement<Transform>("*/GroupButtonBuy");
		if(buyButtonTransform != null)
		{
			groupBuyButton = buyButtonTransform.gameObject;
		}
		
		textLivesCurrent = GetElement<TickingTk2dText>("*/TextLivesCurrent");
		textLivesMax = GetElement<TickingTk2dText>("*/TextLivesMax");
		
		sequenceAdLoop = GetElement<SequencePlayer>("_Sequences/SequenceAdLoop");
		sequenceJuice = GetElement<SequencePlayer>("_Sequences/SequenceJuice");
	}
	
	protected override void OnViewEnabled()
	{
	}
	
	protected override void OnViewDisabled()
	{	
	}
}
