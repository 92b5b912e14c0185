/*
 * A buy-gold view whose OnValidateView looks up the back button, the three gold step buttons with
 * their cost and amount texts, the owned-gold text and the increase-gold sequence by path.
 * PlayIncreaseGold then drives the owned-gold counter from one value to another by restarting that
 * sequence.
 */
using UnityEngine;

using RenvaTra.MultiTouch;

using RenvaTra;

public class ViewAskBuyGold : View 
{
	public InputListener buttonBack;

	public InputListener buttonGoldStep1;
	public InputListener buttonGoldStep2;
	public InputListener buttonGoldStep3;

	public tk2dTextMesh textGoldOwned;
	
	public tk2dTextMesh textGoldStep1Cost;
	public tk2dTextMesh textGoldStep2Cost;
	public tk2dTextMesh textGoldStep3Cost;
	
	public tk2dTextMesh textGoldStep1Amount;
	public tk2dTextMesh textGoldStep2Amount;
	public tk2dTextMesh textGoldStep3Amount;
	
	public TickingTk2dText tickingGold;
	Sequences.SequencePlayer sequenceIncreaseGold;

	protected override void OnValidateView(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		buttonBack = GetElement<InputListener>("*/ButtonBack");
		
		buttonGoldStep1 = GetElement<InputListener>("*/ButtonGoldStep1");
		buttonGoldStep2 = GetElement<InputListener>("*/ButtonGoldStep2");
		buttonGoldStep3 = GetElement<InputListener>("*/ButtonGoldStep3");
		
		textGoldOwned = GetElement<tk2dTextMesh>("*/GoldOwned");
		
		textGoldStep1Cost = GetElement<tk2dTextMesh>("*/GoldStep1Cost");
		textGoldStep2Cost = GetElement<tk2dTextMesh>("*/GoldStep2Cost");
		textGoldStep3Cost = GetElement<tk2dTextMesh>("*/GoldStep3Cost");
		
		textGoldStep1Amount = GetElement<tk2dTextMesh>("*/GoldStep1Amount");
		textGoldStep2Amount = GetElement<tk2dTextMesh>("*/GoldStep2Amount");
		textGoldStep3Amount = GetElement<tk2dTextMesh>("*/GoldStep3Amount");
		
		// Uses the same path as textGoldOwned, so both fields come from the one GoldOwned element,
		// as different components.
		tickingGold = GetElement<TickingTk2dText>("*/GoldOwned");
		sequenceIncreaseGold = GetElement<Sequences.SequencePlayer>("_Sequences/SequenceIncreaseGold");
	}
	
	/// <summary>
	/// Needs OnValidateView to have found both tickingGold and sequenceIncreaseGold. A running
	/// sequence is stopped first so each call restarts with its own range; for example, a call
	/// during a tick from 100 to 200 starts over with the new from and to.
	/// </summary>
	public void PlayIncreaseGold(int from, int to)
	{
		if(sequenceIncreaseGold.isPlaying)
		{
			sequenceIncreaseGold.Stop();
		}
		tickingGold.SetRange(from, to);
		sequenceIncreaseGold.Play();
	}
	
	protected override void OnViewEnabled()
	{
	}
	
	protected override void OnViewDisabled()
	{	
	}
}
