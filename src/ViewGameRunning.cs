/*
 * Drives the in-game heads-up display: it binds its labels, buttons and animation sequences from
 * the scene by path, then exposes methods that restart those sequences and update the text shown
 * for gold, flags, lives and hints. Gold is credited through Unibiller, and the change is shown by
 * giving tickingGold an old-to-new range. Two pieces of state run across calls: goldFrameShowing
 * keeps the gold frame's show and hide from replaying, and chanceOfCatIndex makes the cat bonus
 * more likely after each failed roll until it plays. Most Play methods stop a running sequence
 * first so a repeated call restarts it from the beginning.
 */
using System;
using UnityEngine;
using System.Linq;

public class ViewGameRunning : View
{
		/// <summary>
		/// PlayCountDown shows the countdown digits only when the new value is at most this. With
		/// the default 9, a drop from 10 to 9 shows digits, but a drop from 12 to 11 only plays the
		/// decrease sequence.
		/// </summary>
		public int maxCountdownLives = 9;
		/// <summary>
		/// Chances from 0 to 1, one per failed roll in a row. TryPlayCat reads the entry at
		/// chanceOfCatIndex, so {0.1, 0.5, 1} gives 10% on the first try, 50% after one miss and a
		/// certain cat after two.
		/// </summary>
		[SerializeField]private float[] chanceOfCat;

		public EveryplaySettings everyplaySettings;
		public TickingTk2dText tickingGold;
		public GameObject groupPlaceFlag;
		public Minimap minimap;
		public ButtonStretchScreen buttonLeftScreen;
		public ButtonStretchScreen buttonRightScreen;
		public DefaultButton buttonEveryplay;
		public DefaultButton buttonPause;
		public DefaultButton buttonGold;
		public DefaultButton buttonFlags;
		public DefaultButton buttonLives;
		public DefaultButton buttonPlaceFlag;
		public tk2dTextMesh textGold;
		public tk2dTextMesh timerText;
		public tk2dTextMesh bestTimeText;
		public tk2dTextMesh livesText;
		public tk2dTextMesh livesMaxText;
		public tk2dTextMesh textFlagsCurrent;
		public tk2dTextMesh textFlagsMax;
		public tk2dTextMesh textCatGoldSign;
		public tk2dTextMesh textCatGoldCoin;
		public tk2dSprite livesSprite;
		public Transform matchToCurrentCheckpoint;
		public tk2dTextMesh textLivesGained;
		public tk2dTextMesh textCountDownBefore;
		public tk2dTextMesh textCountDownAfter;
		public Transform largeFireballSpawnPoint;
		public Transform largeFireballDespawnOrigo;
		public Transform lowerLeftScreenCornerOrigo;
		public OnApplicationFocusAction applicationFocus;
		/// <summary>
		/// Public so other code can read the countdown sequence's state; it is only assigned here,
		/// in OnValidateView.
		/// </summary>
		public Sequences.SequencePlayer sequenceCountDown {get; private set;}
		Sequences.SequencePlayer sequenceIncreaseLives;
		Sequences.SequencePlayer sequenceIncreaseLivesDone;
		Sequences.SequencePlayer sequenceDecreaseLives;
		Sequences.SequencePlayer sequenceIncreaseFlagsDone;
		Sequences.SequencePlayer sequenceDecreaseFlags;
		Sequences.SequencePlayer sequenceIncreaseGold;
		Sequences.SequencePlayer sequenceDecreaseGold;
		Sequences.SequencePlayer sequenceEnableFlagButton;
		Sequences.SequencePlayer sequenceDissableFlagButton;
		Sequences.SequencePlayer sequenceHelpInLeft;
		Sequences.SequencePlayer sequenceHelpInRight;
		Sequences.SequencePlayer sequenceHelpOutLeft;
		Sequences.SequencePlayer sequenceHelpOutRight;
		Sequences.SequencePlayer sequenceCat;
		Sequences.SequencePlayer sequenceGoldFrameHide;
		Sequences.SequencePlayer sequenceGoldFrameShow;
		Sequences.SequencePlayer sequenceHoldIn;
		Sequences.SequencePlayer sequenceHoldOut;
		Sequences.SequencePlayer sequenceHelpFlagIn;
		Sequences.SequencePlayer sequenceHelpFlagOut;
		/// <summary>
		/// Position in chanceOfCat for the next roll. It goes up by one after each miss, stops at
		/// the last entry and goes back to 0 whenever PlayCat runs.
		/// </summary>
		int chanceOfCatIndex;
		/// <summary>
		/// Whether the gold frame was last shown or hidden. It lets ShowGoldFrame and HideGoldFrame
		/// ignore repeat calls instead of replaying the same animation.
		/// </summary>
		bool goldFrameShowing;
		protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
		{
				AssertNotNull (everyplaySettings, "everyplaySettings");
				tickingGold = GetElement <TickingTk2dText> ("*/TextGold");
				Transform placeFlagTransform = GetElement <Transform> ("*/PlaceFlag");
				if (placeFlagTransform != null) {
						groupPlaceFlag = placeFlagTransform.gameObject;
				}
				minimap = GetElement <Minimap> ("*/Minimap");

				buttonEveryplay = GetElement <DefaultButton> ("*/ButtonRecIcon");
				buttonPause = GetElement <DefaultButton> ("*/ButtonPause");
				buttonGold = GetElement <DefaultButton> ("*/ButtonGold");
				buttonFlags = GetElement <DefaultButton> ("*/ButtonFlags");
				buttonLives = GetElement <DefaultButton> ("*/ButtonLives");
				buttonPlaceFlag = GetElement <DefaultButton> ("*/ButtonPlaceFlag");
				buttonLeftScreen = GetElement <ButtonStretchScreen> ("*/ButtonLeftScreen");
				buttonRightScreen = GetElement <ButtonStretchScreen> ("*/ButtonRightScreen");

				matchToCurrentCheckpoint = GetElement <Transform> ("*/MatchToCurrentCheckpoint");
				largeFireballSpawnPoint = GetElement <Transform> ("*/LargeFireballSpawnPoint");
				largeFireballDespawnOrigo = GetElement <Transform> ("*/LargeFireballDespawnOrigo");
				lowerLeftScreenCornerOrigo = GetElement <Transform> ("*/LowerLeftScreenCornerOrigo");
				applicationFocus = GetElement <OnApplicationFocusAction> ("*/ApplicationFocus");

				sequenceIncreaseLives = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceIncreaseLives");
				sequenceIncreaseLivesDone = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceIncreaseLivesDone");
				sequenceDecreaseLives = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceDecreaseLives");
				sequenceIncreaseFlagsDone = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceIncreaseFlagsDone");
				sequenceDecreaseFlags = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceDecreaseFlags");
				sequenceIncreaseGold = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceIncreaseGold");
				sequenceDecreaseGold = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceDecreaseGold");
				sequenceEnableFlagButton = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceEnableFlagButton");
				sequenceDissableFlagButton = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceDissableFlagButton");
				sequenceHelpInLeft = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHelpInLeft");
				sequenceHelpInRight = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHelpInRight");
				sequenceHelpOutLeft = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHelpOutLeft");
				sequenceHelpOutRight = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHelpOutRight");
				sequenceCountDown = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceCountDown");
				sequenceCat = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceCat");
				sequenceGoldFrameHide = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceGoldFrameHide");
				sequenceGoldFrameShow = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceGoldFrameShow");
				sequenceHoldIn = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHoldIn");
				sequenceHoldOut = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHoldOut");
				sequenceHelpFlagIn = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHelpFlagIn");
				sequenceHelpFlagOut = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceHelpFlagOut");

				textGold = GetElement<tk2dTextMesh> ("*/TextGold");
				timerText = GetElement<tk2dTextMesh> ("*/TextTimer");
				bestTimeText = GetElement<tk2dTextMesh> ("*/TextBestTime");
				livesText = GetElement<tk2dTextMesh> ("*/TextLives");
				livesMaxText = GetElement<tk2dTextMesh> ("*/TextLivesMax");
				textFlagsCurrent = GetElement<tk2dTextMesh> ("*/TextFlagsCurrent");
				textFlagsMax = GetElement<tk2dTextMesh> ("*/TextFlagsMax");
				textLivesGained = GetElement<tk2dTextMesh> ("*/TextLivesGained");

				livesSprite = GetElement<tk2dSprite> ("*/SpriteLives");
				textCountDownBefore = GetElement<tk2dTextMesh> ("*/TextCountDownBefore");
				textCountDownAfter = GetElement<tk2dTextMesh> ("*/TextCountDownAfter");
				textCatGoldSign = GetElement<tk2dTextMesh> ("*/Score1");
				textCatGoldCoin = GetElement<tk2dTextMesh> ("*/Score2");
				GetElement <Transform> ("*/Cat");


				// An empty array is replaced by a single entry of 0, so the
				// chanceOfCat[chanceOfCatIndex] read in TryPlayCat stays in range.
				if (chanceOfCat.Length < 1) {
						chanceOfCat = new float[1];
				}
				// Starts the cat roll again from the first chance each time the view is validated.
				chanceOfCatIndex = 0;

		}

		protected override void OnViewEnabled ()
		{
				// Snap the hold-jump hint to its hidden end state so it does not linger from a
				// previous session. The sequence is optional in the scene, as in ShowHoldJump.
				if (sequenceHoldOut) {
						sequenceHoldOut.SampleEnd ();
				}
		}

		protected override void OnViewDisabled ()
		{
				// Clears the flag so the first ShowGoldFrame after the view is enabled again plays
				// its sequence instead of being skipped.
				goldFrameShowing = false;
		}

		protected override void UpdateView ()
		{
				base.UpdateView ();
		}

		/// <summary>
		/// Stops a running hide before showing, so the two frame sequences never run at the same
		/// time. The flag is set before Play, which makes a second call a no-op.
		/// </summary>
		public void ShowGoldFrame ()
		{
				if (goldFrameShowing) {
						return;
				}
				if (sequenceGoldFrameHide.isPlaying) {
						sequenceGoldFrameHide.Stop ();
				}
				goldFrameShowing = true;
				sequenceGoldFrameShow.Play ();
		}

		public void HideGoldFrame ()
		{
				if (!goldFrameShowing) {
						return;
				}
				if (sequenceGoldFrameShow.isPlaying) {
						sequenceGoldFrameShow.Stop ();
				}
				goldFrameShowing = false;
				sequenceGoldFrameHide.Play ();
		}

		/// <summary>
		/// The hold and place-flag hint sequences are optional, and each method returns quietly
		/// when its sequence is missing. Stopping first restarts a running hint from its start.
		/// </summary>
		public void ShowHoldJump ()
		{
				if (!sequenceHoldIn) {
						return;
				}
				if (sequenceHoldIn.isPlaying) {
						sequenceHoldIn.Stop ();
				}
				sequenceHoldIn.Play ();
		}

		public void HideHoldJump ()
		{
				if (!sequenceHoldOut) {
						return;
				}
				if (sequenceHoldOut.isPlaying) {
						sequenceHoldOut.Stop ();
				}
				sequenceHoldOut.Play ();
		}

		public void ShowPlaceFlag ()
		{
				if (!sequenceHelpFlagIn) {
						return;
				}
				if (sequenceHelpFlagIn.isPlaying) {
						sequenceHelpFlagIn.Stop ();
				}
				sequenceHelpFlagIn.Play ();
		}

		public void HidePlaceFlag ()
		{
				if (!sequenceHelpFlagOut) {
						return;
				}
				if (sequenceHelpFlagOut.isPlaying) {
						sequenceHelpFlagOut.Stop ();
				}
				sequenceHelpFlagOut.Play ();
		}


		/// <summary>
		/// Rolls Random.value against the current chance. On a hit it plays the cat, unless the cat
		/// sequence is already running, in which case the index stays as it is. On a miss the index
		/// moves up, capped at the last entry. With {0.2, 0.6}, a miss at 0.2 makes the next roll
		/// use 0.6, and later misses keep using 0.6.
		/// </summary>
		public void TryPlayCat ()
		{
				if (UnityEngine.Random.value <= chanceOfCat [chanceOfCatIndex]) {
						if (sequenceCat.isPlaying) {
								return;
						}
						// The integer Range excludes its upper bound, so the cat awards 1 to 10
						// gold.
						PlayCat (UnityEngine.Random.Range (1, 11));
				} else {
						chanceOfCatIndex = Mathf.Min (chanceOfCatIndex + 1, chanceOfCat.Length - 1);
				}
		}

		/// <summary>
		/// The balance is read before CreditBalance is called, so tickingGold counts from the old
		/// value. At a balance of 40 with gold 7, it ticks from 40 to 47, and then the 7 is
		/// credited. Both cat labels show the same amount, and the roll index goes back to 0.
		/// </summary>
		public void PlayCat (int gold)
		{
				if (sequenceCat.isPlaying) {
						sequenceCat.Stop ();
				}
				textCatGoldSign.text = textCatGoldCoin.text = gold.ToString ();
				int oldAmount = (int)Unibiller.GetCurrencyBalance ("Gold");
				tickingGold.SetRange (oldAmount, oldAmount + gold);
				sequenceCat.Play ();
				chanceOfCatIndex = 0;
				Unibiller.CreditBalance ("Gold", (decimal)gold);
		}

		/// <summary>
		/// Credits first and then animates, reading the balance before the credit. At a balance of
		/// 100 with amount 25, the display ticks from 100 to 125.
		/// </summary>
		public void AwardGold (int amount)
		{
			int oldAmount = (int)Unibiller.GetCurrencyBalance ("Gold");
			Unibiller.CreditBalance ("Gold", (decimal)amount);
			PlayIncreaseGold (oldAmount, oldAmount + amount);
		}

		/// <summary>
		/// The flag labels are written immediately, not when the sequence ends.
		/// </summary>
		public void PlayIncreaseFlags (int current, int max)
		{
				if (sequenceIncreaseFlagsDone.isPlaying) {
						sequenceIncreaseFlagsDone.Stop ();
				}
				sequenceIncreaseFlagsDone.Play ();
				FormatFlagsText (current, max);
		}

		public void PlayDecreaseFlags (int current, int max)
		{
				if (sequenceDecreaseFlags.isPlaying) {
						sequenceDecreaseFlags.Stop ();
				}
				sequenceDecreaseFlags.Play ();
				FormatFlagsText (current, max);
		}

		public void PlayIncreaseGold (int from, int to)
		{
				if (sequenceIncreaseGold.isPlaying) {
						sequenceIncreaseGold.Stop ();
				}
				sequenceIncreaseGold.Play ();
				tickingGold.SetRange (from, to);
		}

		/// <summary>
		/// The callback passed to Play writes the final value into textGold. The ticking range is
		/// also set right away.
		/// </summary>
		public void PlayDecreaseGold (int from, int to)
		{
				if (sequenceDecreaseGold.isPlaying) {
						sequenceDecreaseGold.Stop ();
				}
				sequenceDecreaseGold.Play (()=> {
					textGold.text = to.ToString ();
				});
				tickingGold.SetRange (from, to);
		}

		/// <summary>
		/// The new total is clamped to maxLives and stored in the session at once, but the label
		/// changes only in the Play callback. With 8 extra lives, a maximum of 9 and 3 gained, the
		/// "+3" label shows while extraLives becomes 9. The callback then displays "09", and a
		/// negative count would display as "00".
		/// </summary>
		public void PlayIncreaseLives (GameSession gameSession, int maxLives, int lifeGained)
		{
				textLivesGained.text = string.Format ("+{0}", lifeGained);
				gameSession.extraLives = Mathf.Min (maxLives, gameSession.extraLives + lifeGained);
				sequenceIncreaseLives.Play (() => {
						sequenceIncreaseLivesDone.Play ();
						livesText.text = Mathf.Max (0, gameSession.extraLives).ToString ("d2");
				});
		}

		/// <summary>
		/// The decrease-lives sequence plays whenever the value drops, even above
		/// maxCountdownLives. The before and after digits are shown only when after is within the
		/// limit, so a value rising to 10 with the default limit shows nothing.
		/// </summary>
		public void PlayCountDown (int before, int after)
		{
				if (after < before) {
						if (sequenceDecreaseLives.isPlaying) {
								sequenceDecreaseLives.Stop ();
						}
						sequenceDecreaseLives.Play ();
				}
				if (after > maxCountdownLives) {
						return;
				}
				if (sequenceCountDown.isPlaying) {
						sequenceCountDown.Stop ();
				}
				textCountDownBefore.text = before.ToString ();
				textCountDownAfter.text = after.ToString ();
				sequenceCountDown.Play ();
		}

		/// <summary>
		/// Stops both in-sequences and snaps both out-sequences to their end state, so the help
		/// always starts again from hidden. Then both sides slide in together.
		/// </summary>
		public void PlayHelp ()
		{
				if (sequenceHelpInLeft.isPlaying) {
						sequenceHelpInLeft.Stop ();
				}
				if (sequenceHelpInRight.isPlaying) {
						sequenceHelpInRight.Stop ();
				}
				sequenceHelpOutLeft.SampleEnd ();
				sequenceHelpOutRight.SampleEnd ();
				sequenceHelpInLeft.Play ();
				sequenceHelpInRight.Play ();
		}

		/// <summary>
		/// The out-sequence plays only while the in-sequence is still running. Once the left hint
		/// has finished coming in, this call does nothing. StopHelpRight follows the same rule for
		/// the right side.
		/// </summary>
		public void StopHelpLeft ()
		{
				if (sequenceHelpInLeft.isPlaying) {
						sequenceHelpInLeft.Stop ();
						sequenceHelpOutLeft.Play ();
				}
		}

		public void StopHelpRight ()
		{
				if (sequenceHelpInRight.isPlaying) {
						sequenceHelpInRight.Stop ();
						sequenceHelpOutRight.Play ();
				}
		}

		/// <summary>
		/// Both flag-button sequences are stopped first so that only one of them is ever running.
		/// PlayDissableFlagButton does the same before playing the disable sequence.
		/// </summary>
		public void PlayEnableFlagButton ()
		{
				if (sequenceDissableFlagButton.isPlaying) {
						sequenceDissableFlagButton.Stop ();
				}
				if (sequenceEnableFlagButton.isPlaying) {
						sequenceEnableFlagButton.Stop ();
				}
				sequenceEnableFlagButton.Play ();
		}

		public void PlayDissableFlagButton ()
		{
				if (sequenceDissableFlagButton.isPlaying) {
						sequenceDissableFlagButton.Stop ();
				}
				if (sequenceEnableFlagButton.isPlaying) {
						sequenceEnableFlagButton.Stop ();
				}
				sequenceDissableFlagButton.Play ();
		}

		/// <summary>
		/// "d2" pads to at least two digits: 3 shows as "03", and 120 stays "120".
		/// </summary>
		public void FormatFlagsText (int current, int max)
		{
				textFlagsCurrent.text = current.ToString ("d2");
				textFlagsMax.text = max.ToString ("d2");
		}
}
