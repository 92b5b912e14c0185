/*
 * Binds the save-me prompt's buttons, texts and two "increase max" sequences by path when the view
 * is validated, and offers TryPlayCatIn, which rolls a random chance to start the intro sequence.
 * Each miss moves to the next entry of chanceOfCat, and each played intro returns to the first
 * entry, so the designer's array sets an escalating or varying chance. OnValidateView has to run
 * before TryPlayCatIn, since it sets the sequence references and makes sure the array has at least
 * one entry.
 */
using UnityEngine;
using RenvaTra.MultiTouch;
using Sequences;

public class ViewGameAskSaveMe : View
{
	[SerializeField]
	private float[] chanceOfCat;
	private int chanceOfCatIndex;

	public InputListener buttonYes;
	public InputListener buttonNo;
	public InputListener buttonStore;
	public GainLifeButton buttonTwitterPackSmall;
	public tk2dTextMesh textIncreaseMaxAmount;
	public tk2dTextMesh textRefillCost;
	public tk2dTextMesh buttonNoNormalText;
	public tk2dTextMesh buttonNoChallengeText;
	private SequencePlayer sequenceIncreaseMaxIn;
	private SequencePlayer sequenceIncreaseMaxOut;
	public Transform cursorStartLocation;

	protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		cursorStartLocation = GetElement<Transform>("*/CursorStartLocation");

		buttonYes = GetElement<InputListener>("*/ButtonYes");
		buttonNo = GetElement<InputListener>("*/ButtonNo");
		buttonStore = GetElement<InputListener>("*/ButtonStore");
		buttonTwitterPackSmall = GetElement<GainLifeButton>("*/ButtonTwitterPackSmall");
		textIncreaseMaxAmount = GetElement<tk2dTextMesh>("*/TextIncreaseMaxAmount");
		textRefillCost = GetElement<tk2dTextMesh>("*/NumberSaveMe");
		buttonNoNormalText = GetElement<tk2dTextMesh>("*/ButtonNo/TextYesComment");
		buttonNoChallengeText = GetElement<tk2dTextMesh>("*/ButtonNo/TextYesCommentChallenge");
		sequenceIncreaseMaxIn = GetElement<SequencePlayer>("_Sequences/SequenceIncreaseMaxIn");
		sequenceIncreaseMaxOut = GetElement<SequencePlayer>("_Sequences/SequenceIncreaseMaxOut");

		// An empty array would make the chanceOfCat[chanceOfCatIndex] lookup in TryPlayCatIn
		// throw; the replacement holds a single entry of 0.
		if(chanceOfCat.Length < 1){
			chanceOfCat = new float[1];
		}

		chanceOfCatIndex = 0;
	}

	protected override void OnViewEnabled ()
	{
		
	}

	protected override void OnViewDisabled ()
	{

	}

	public void TryPlayCatIn(){
		// Random.value lies in [0, 1], so an entry of 1 always passes and an entry of 0.25 passes
		// on about a quarter of calls.
		if(Random.value <= chanceOfCat[chanceOfCatIndex]){

			// Leaving here while the intro already plays also keeps the index where it is, so this
			// call neither resets nor advances the chance.
			if(sequenceIncreaseMaxIn.isPlaying){
				return;
			}

			if(sequenceIncreaseMaxOut.isPlaying){
				sequenceIncreaseMaxOut.Stop();
			}

			sequenceIncreaseMaxIn.Play();
			chanceOfCatIndex = 0;
		}
		else{
			// Advances but sticks at the last entry; with three entries successive misses give
			// index 1, 2, 2, 2 until a hit resets it.
			chanceOfCatIndex = Mathf.Min(chanceOfCatIndex + 1, chanceOfCat.Length - 1);
		}
	}
}
