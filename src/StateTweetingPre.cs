/*
 * Waits for Twitter before the composer: it fetches the user's timeline posts, logging in first if
 * needed, while the waiting view is shown, then hands the posts to StateTweeting. Update gives up
 * after TIME_TIMEOUT seconds and returns to returnToState; in the editor it instead sends six
 * fixed strings as posts after TIME_FAKE_CONNECTION seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;

public class StateTweetingPre : StateGUIBase
{
	private const float TIME_TIMEOUT = 10f;
	private const float TIME_FAKE_CONNECTION = 1f;

	private ApplicationState returnToState;
	private Action onSuccessfullTweet;
	private ViewTweeting.Mode mode;
	private View[] requiredViews;
	private float startTime;
	private ViewWaitingForTwitter viewWaitingForTwitter;

	public StateTweetingPre(ApplicationState returnToState, Action onSuccessfullTweet, ViewTweeting.Mode mode, View[] requiredViews)
	{
		this.returnToState = returnToState;
		this.onSuccessfullTweet = onSuccessfullTweet;
		this.requiredViews = requiredViews;
		this.mode = mode;
	}

	public override void Begin()
	{
		// The mode is changed before base.Begin, so LEVEL becomes SAVE_BIRD until the session
		// records the saved-bird tweet.
		if (mode == ViewTweeting.Mode.LEVEL && !session.savedTweetBird)
		{
			mode = ViewTweeting.Mode.SAVE_BIRD;
		}

		base.Begin();

		if (session.sheTwitter.IsLoggedIn)
		{
			session.sheTwitter.GetUserTimelinePosts(OnGetPosts);
		}
		else
		{
			session.sheTwitter.Login(delegate 
			{ 
				// After login the state starts over as a new instance, which fetches the posts and
				// restarts the timeout.
				ChangeState(new StateTweetingPre(returnToState, onSuccessfullTweet, mode, requiredViews));
			}, delegate
			{
				ChangeState(returnToState);
			});
		}

		// The timeout is measured from here, after the request has started.
		startTime = Time.time;
		
		viewWaitingForTwitter = moduleGUI.viewManager.GetView<ViewWaitingForTwitter>();
        
		// A copy is used so the caller's array is not changed, and the overlay and waiting views
		// are added only if missing.
		List<View> _requiredViews = new List<View>(requiredViews);

		ViewOverlayOverGame viewOverlayOverGame = moduleGUI.viewManager.GetView<ViewOverlayOverGame>();

		if (!_requiredViews.Contains(viewOverlayOverGame))
		{
			_requiredViews.Add(viewOverlayOverGame);
		}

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

		if (Application.isEditor)
		{
			if (Time.time - startTime > TIME_FAKE_CONNECTION)
			{
				OnGetPosts(new string[6] {"Tweet 01", "Tweet 03", "Tweet 05", "Tweet 07", "Tweet 09", "Tweet 11"});
			}
		}
		else if (Time.time - startTime > TIME_TIMEOUT)
		{
			TimeOut();
		}
	}

	private void OnGetPosts(string[] posts)
	{
		ChangeState(new StateTweeting(returnToState, onSuccessfullTweet, posts, mode, requiredViews));
	}

	private void TimeOut()
	{
		ChangeState(returnToState);
	}
}
