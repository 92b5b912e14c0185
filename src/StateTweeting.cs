/*
 * Shows the tweet composer over the game. Begin may change SAVE_BIRD to LEVEL when the fetched
 * posts already hold the saved-bird tweet, sets up the view and its four buttons, and shows the
 * required views along with the tweeting, overlay, waiting and pointer views. inputEnabled works
 * as one lock: each handler returns while it is false and clears it before starting Twitter work,
 * and the completion callbacks set it again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.MultiTouch;

public class StateTweeting : StateGUIBase
{
	private ApplicationState returnToState;
	private ViewTweeting viewTweeting;
	private Action onSuccessfullTweet;
	private string messageKey;
	private string pathToImage;
	private string[] posts;
	private ViewTweeting.Mode mode;
	private View[] requiredViews;

	private bool inputEnabled = true;

	public StateTweeting(ApplicationState returnToState, Action onSuccessfullTweet, string[] posts, ViewTweeting.Mode mode, View[] requiredViews)
	{
		this.returnToState = returnToState;
		this.onSuccessfullTweet = onSuccessfullTweet;
		this.posts = posts;
		this.mode = mode;
		this.requiredViews = requiredViews;
	}

	public override void Begin()
	{
		base.Begin();

		inputEnabled = true;

		viewTweeting = moduleGUI.viewManager.GetView<ViewTweeting>();

		if (mode == ViewTweeting.Mode.SAVE_BIRD)
		{
			List<string> _posts = new List<string>(posts);

			// Finding the saved-bird text among the user's posts records and saves the flag, then
			// falls back to LEVEL mode.
			if (_posts.Contains(viewTweeting.KeyToString(viewTweeting.savedBirdTweetKey)))
			{
				session.savedTweetBird = true;
				session.SaveTweetData();

				mode = ViewTweeting.Mode.LEVEL;
			}
		}

		bool canTweet = session.sheTwitter.IsLoggedIn;

		viewTweeting.Setup(canTweet, posts, mode);

		viewTweeting.buttonBack.onReleaseInside = OnCancel;
		viewTweeting.buttonTweet.onReleaseInside = OnPost;
		viewTweeting.buttonChangeUser.onReleaseInside = OnChangeUser;
		viewTweeting.buttonLogin.onReleaseInside = OnLogin;

		// A copy is used so the caller's array is not changed; each extra view is added at most
		// once, except the pointer, which is added without a check.
		List<View> _requiredViews = new List<View>(requiredViews);

		if (!_requiredViews.Contains(viewTweeting))
		{
			_requiredViews.Add(viewTweeting);
		}

		ViewOverlayOverGame viewOverlayOverGame = moduleGUI.viewManager.GetView<ViewOverlayOverGame>();

		if (!_requiredViews.Contains(viewOverlayOverGame))
		{
			_requiredViews.Add(viewOverlayOverGame);
		}

		ViewWaitingForTwitter viewWaitingForTwitter = moduleGUI.viewManager.GetView<ViewWaitingForTwitter>();

		if (!_requiredViews.Contains(viewWaitingForTwitter))
		{
			_requiredViews.Add(viewWaitingForTwitter);
		}

		_requiredViews.Add(moduleGUI.viewManager.GetView<ViewPointer>());

		moduleGUI.viewManager.SetShowingViews(_requiredViews.ToArray());
	}

	public override void Update()
	{
		base.Update();
	}

	private void OnCancel(FingerSession finger)
	{
		if (!inputEnabled)
		{
			return;
		}

		inputEnabled = false;

		viewTweeting.TransitionOut(delegate { ChangeState(returnToState); });
	}

	private void OnPost(FingerSession finger)
	{
		if (!inputEnabled)
		{
			return;
		}

		inputEnabled = false;

		// In the editor the post is skipped and treated as a success.
		if (Application.isEditor)
		{
			OnSuccessfullTweet(null);
			return;
		}

		// On failure, input is unlocked and the view is rebuilt from the current login state.
		session.sheTwitter.Post(viewTweeting.currentTweet, OnSuccessfullTweet, delegate
		{
			inputEnabled = true;
			viewTweeting.Setup(session.sheTwitter.IsLoggedIn, posts, mode);
		});
	}

	/// <summary>
	/// Success changes no state here; only the caller's callback and, in SAVE_BIRD mode, the saved
	/// flag respond.
	/// </summary>
	private void OnSuccessfullTweet(object obj)
	{
		inputEnabled = true;

		if (onSuccessfullTweet != null)
		{
			onSuccessfullTweet();
		}

		if (mode == ViewTweeting.Mode.SAVE_BIRD)
		{
			session.savedTweetBird = true;
			session.SaveTweetData();
		}
	}

	private void OnChangeUser(FingerSession finger)
	{
		if (!inputEnabled)
		{
			return;
		}

		// OnLogin takes the lock itself, so this handler only checks it.
		session.sheTwitter.Logout();

		OnLogin(null);
	}

	private void OnLogin(FingerSession finger)
	{
		if (!inputEnabled)
		{
			return;
		}

		inputEnabled = false;

		session.sheTwitter.Login(delegate
		{
			inputEnabled = true;

			viewTweeting.Setup(session.sheTwitter.IsLoggedIn, posts, mode);
		},
		delegate
		{
			inputEnabled = true;

			viewTweeting.Setup(session.sheTwitter.IsLoggedIn, posts, mode);
		});
	}
}
