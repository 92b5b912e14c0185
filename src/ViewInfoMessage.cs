/*
 * Shows a short localized message: TransitionIn sets a string key on the globalized text mesh,
 * applies it and then runs the base transition. Validation checks that each configured key has a
 * non-empty string in every used language, but only when stringDatabase is assigned.
 */
using System;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.Globalization;

public class ViewInfoMessage : View
{
		[SerializeField]StringDatabase stringDatabase;
		public string keyConnecting;
		public string keyNoInternet;
		public string keyPurchasesRestored;
		public string keyNothingToRestore;
		public string keyEveryplayDissabledDueToOldDevice;
		public Globalizedtk2dTextMesh textMessage;
		public RenvaTra.MultiTouch.InputListener button;

		protected override void OnValidateView (OperationResultHandler pResultHandler)
		{
				if (AssertNotNull (stringDatabase, "stringDatabase")) {
						AssertKeyExists (pResultHandler, keyConnecting);
						AssertKeyExists (pResultHandler, keyNoInternet);
						AssertKeyExists (pResultHandler, keyPurchasesRestored);
						AssertKeyExists (pResultHandler, keyNothingToRestore);
						AssertKeyExists (pResultHandler, keyEveryplayDissabledDueToOldDevice);
				}
				textMessage = GetElement<Globalizedtk2dTextMesh> ("*/TextMessage");
				button = GetElement<RenvaTra.MultiTouch.InputListener> ("*/ButtonCancel");
		}

		/// <summary>
		/// Sets the text before the base transition starts, so the view never comes in showing the
		/// previous message.
		/// </summary>
		public void TransitionIn (string messageKey, Action onComplete = null)
		{
				SetupMessage (messageKey);
				TransitionIn (onComplete);
		}

		protected override void OnViewEnabled ()
		{
		}

		protected override void OnViewDisabled ()
		{
		}

		void SetupMessage (string key)
		{
				textMessage.key = key;
				textMessage.ApplyAllContexts ();
		}

		/// <summary>
		/// Runs one assertion per used language. A key present in English but empty in another
		/// language produces a failure naming both the key and that language.
		/// </summary>
		void AssertKeyExists (OperationResultHandler pOperationResultHandler, string key)
		{
				// Make sure all languages has the string
				Globalizer.usedLanguages.ForEach (p => {
						var str = stringDatabase.GetFirstMatch (key, p);
						AssertTrue (!string.IsNullOrEmpty (str), string.Format ("key {0} does not exist in language {1}", key, p));
				});
		}
}
