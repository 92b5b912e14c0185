/*
 * Level select grid: validation gathers every LevelButton, sorts them and gives each one the level
 * at the same index in gameDesign.levels. The Selection methods move an index through the buttons
 * as a grid five wide, and each change moves the selection marker. OnViewEnabled puts the marker
 * back on the stored index.
 */
using UnityEngine;
using RenvaTra.Globalization;
using RenvaTra.InCommon;
using System;
using System.Runtime.CompilerServices;

public class ViewLevelSelect : View
{
		[HideInInspector]public LevelButton[] buttonArrayLevels;
		public GameObject foreshadowingOneLifeChallenge;
		public GameObject foreshadowingTimeAttack;
		public tk2dTextMesh textForeshadowingOneLifeChallenge;
		public tk2dTextMesh textForeshadowingTimeAttack;
		public DefaultButton buttonOneLifeChallenge;
		public DefaultButton buttonTimeAttack;
		public tk2dTextMesh textOneLifeChallenge;
		public tk2dTextMesh textTimeAttack;
		public Sequences.SequencePlayer sequenceOutDefault;
		public Sequences.SequencePlayer sequenceOutNoMoves;
		public DefaultButton buttonBack;
		public DefaultButton buttonRestorePurchases;
		int selectionIndex;
		SelectionMarker selectionMarker;
		[SerializeField]GameDesign gameDesign;

		protected override void OnValidateView (OperationResultHandler pResultHandler)
		{
				selectionMarker = GetElement <SelectionMarker> ("*/SelectionMarker");

				Transform foreshadowingTransform = GetElement <Transform> ("*/ForeshadowingOneLifeChallenge");
				if (foreshadowingTransform != null) {
						foreshadowingOneLifeChallenge = foreshadowingTransform.gameObject;
				}
				foreshadowingTransform = GetElement <Transform> ("*/ForeshadowingTimeAttack");
				if (foreshadowingTransform != null) {
						foreshadowingTimeAttack = foreshadowingTransform.gameObject;
				}
				textForeshadowingOneLifeChallenge = GetElement<tk2dTextMesh> ("*/ForeshadowingOneLifeChallenge/Frame/Text");
				textForeshadowingTimeAttack = GetElement<tk2dTextMesh> ("*/ForeshadowingTimeAttack/Frame/Text");

				buttonOneLifeChallenge = GetElement <DefaultButton> ("*/ButtonOneLifeChallenge");
				buttonTimeAttack = GetElement <DefaultButton> ("*/ButtonTimeAttack");
				textOneLifeChallenge = GetElement <tk2dTextMesh> ("*/ButtonOneLifeChallenge/Text");
				textTimeAttack = GetElement <tk2dTextMesh> ("*/ButtonTimeAttack/Text");
				sequenceOutDefault = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceOutDefault");
				sequenceOutNoMoves = GetElement<Sequences.SequencePlayer> ("_Sequences/SequenceOutNoMoves");
				buttonBack = GetElement<DefaultButton> ("*/ButtonBack");
				buttonRestorePurchases = GetElement<DefaultButton> ("*/ButtonRestorePurchases");

				// Inactive buttons are included, and the sort uses LevelButton's own ordering.
				// That order decides which gameDesign level each button receives, index by index.
				buttonArrayLevels = GetComponentsInChildren<LevelButton> (true);
				Array.Sort (buttonArrayLevels);
				if (!AssertNotNull (gameDesign, "gameDesign")) {
						return;
				}
				// When the counts differ, a failure is reported and no button gets a level.
				if (gameDesign.levels.Count != buttonArrayLevels.Length) {
						pResultHandler (new OperationResultMessage {
								success = false, 
								message = "Not the same number of used levels as buttons", 
								source = this
						});
				} else {
						for (int i = 0; i < buttonArrayLevels.Length; i++) {
								buttonArrayLevels [i].levelObject = gameDesign.levels [i].level;
						}
				}
		}

		public void SelectionRight ()
		{
				UpdateSelection (1);
		}

		public void SelectionLeft ()
		{
				UpdateSelection (-1);
		}

		public void SelectionDown ()
		{
				// Down works only from the top row (indices 0 to 4) and moves five ahead. The
				// clamp in UpdateSelection caps the result, so with 7 buttons, Down from index 4
				// lands on 6.
				if (selectionIndex > 4) {
						return;
				}
				UpdateSelection (5);
		}

		public void SelectionUp ()
		{
				// Up works only from index 5 and above, moving back one row of five.
				if (selectionIndex < 5) {
						return;
				}
				UpdateSelection (-5);
		}

		/// <summary>
		/// The new index is clamped to the button range. The marker is retargeted only when the
		/// index actually changes, so Right on the last button does nothing.
		/// </summary>
		void UpdateSelection (int change)
		{
				int newSelectionIndex = Mathf.Clamp (selectionIndex + change, 0, buttonArrayLevels.Length - 1);
				if (newSelectionIndex == selectionIndex) {
						return;
				}
				selectionIndex = newSelectionIndex;
				selectionMarker.target = buttonArrayLevels [selectionIndex].transform;
		}

		public LevelButton GetSelectedLevelButton ()
		{
				return buttonArrayLevels [selectionIndex];
		}

		/// <summary>
		/// Returning to the view shows the marker on the last selected level, because
		/// selectionIndex is kept while the view is disabled.
		/// </summary>
		protected override void OnViewEnabled ()
		{
				selectionMarker.target = buttonArrayLevels [selectionIndex].transform;
		}

		protected override void OnViewDisabled ()
		{
		}
}
