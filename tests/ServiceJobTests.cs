/*
 * Runs service flows from home or from a level through Content and checks the states and views
 * they end in. Message keys and texts are added to the content's string database in the selected
 * language before home is entered, and the info-message view's key fields are pointed at them.
 * Reachability is set through EngineHost before each flow. The achievement test reads what was
 * reported from console output captured during the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenvaTra.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The service jobs, run from the program's start: restoring purchases, achievements, tweeting for a life and
/// the recording toggle, with the stand-ins' answers (billing unpaid, Twitter silent, recording unsupported).
/// </summary>
public class ServiceJobTests : EngineTest
{
	/// <summary>Strings the content's database holds in the selected language.</summary>
	static void Text(Content content, params string[] keysAndTexts)
	{
		// Takes keys and texts in pairs; an odd count leaves the last key without a text and fails
		// on its index.
		for (int i = 0; i < keysAndTexts.Length; i += 2)
			content.strings.entries.Add(new StringDatabase.Entry { key = keysAndTexts[i], language = Globalizer.selectedLanguage, text = keysAndTexts[i + 1] });
	}

	static T View<T>() where T : View
	{
		// Views are looked up through the ViewManager on the object named SceneGUI.
		return GameObject.Find("SceneGUI").GetComponent<ViewManager>().GetView<T>();
	}

	[Fact]
	public void RestoringPurchasesWantsTheInternetAndThenShowsThatThereIsNothingToRestore()
	{
		Content content = new Content();
		Text(content, "NO_NET", "No internet", "CONNECTING", "Connecting", "NOTHING", "Nothing to restore", "RESTORED", "Restored");
		content.Home();
		ViewInfoMessage message = View<ViewInfoMessage>();
		message.keyNoInternet = "NO_NET";
		message.keyConnecting = "CONNECTING";
		message.keyNothingToRestore = "NOTHING";
		message.keyPurchasesRestored = "RESTORED";
		Content.Tap(View<ViewHome>().buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Content.Frames(60);
		ViewLevelSelect levelSelect = View<ViewLevelSelect>();

		EngineHost.SetInternetReachability(NetworkReachability.NotReachable);
		// With no network, the button shows the no-internet message instead of restoring.
		Content.Tap(levelSelect.buttonRestorePurchases);
		Content.Frames(60);
		// global:: is needed here because this class's View<T> method hides the View type inside
		// the class.
		Assert.Equal(global::View.State.SHOWING, message.state);
		Assert.Equal("No internet", message.textMessage.GetComponent<tk2dTextMesh>().text);
		// Tapping the message's button hides it again before the second try.
		Content.Tap(message.button);
		Content.Frames(60);
		Assert.Equal(global::View.State.HIDING, message.state);

		EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		Content.Tap(levelSelect.buttonRestorePurchases);
		Content.Frames(60);
		Assert.Equal(global::View.State.SHOWING, message.state);
		// Once online, restoring with nothing bought reports that there is nothing to restore and
		// leaves the level select in place.
		Assert.Equal("Nothing to restore", message.textMessage.GetComponent<tk2dTextMesh>().text);
		Assert.IsType<StateLevelSelect>(content.State);
	}

	[Fact]
	public void EachAchievementIsReportedOnceThoughEveryFinishedLevelAwardsItAgain()
	{
		// Two short levels, each of which also gets an empty reward group.
		Content content = new Content(2);
		LevelContent.Short(content, 0, new Vector3(0f, 0.5f, 0f), 6f);
		LevelContent.Short(content, 1, new Vector3(0f, 0.5f, 0f), 6f);
		foreach (LevelObject level in content.levels)
			content.design.rewards.Add(new GameDesign.RewardGroup { rewards = new List<GameDesign.Reward>() });
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured for the run and given back in finally even if a step fails.
		Console.SetOut(log);
		try
		{
			content.Home();
			Content.Tap(View<ViewHome>().buttonLevelSelect);
			content.Reach<StateLevelSelect>();
			Content.Frames(2);
			Content.Tap(View<ViewLevelSelect>().buttonArrayLevels[0]);
			content.Reach<StateGameRunning>();
			EngineHost.SetKey(KeyCode.RightArrow, true);
			content.Reach<StateGameResult>();
			EngineHost.SetKey(KeyCode.RightArrow, false);
			Content.Frames(60);
			// Continue on the first level's result starts the second level.
			Content.Tap(View<ViewGameResult>().buttonContinue);
			content.Reach<StateGameRunning>();
			EngineHost.SetKey(KeyCode.RightArrow, true);
			content.Reach<StateGameResult>();
			Content.Frames(60);
		}
		finally
		{
			Console.SetOut(console);
		}
		// Each level finished awards BeatLevel_1 and GetGoldFrame_1 (no deaths); the service hears of each once.
		IEnumerable<string> reported = log.ToString().Split('\n').Where(l => l.Contains("Achievement reported")).Select(l => l.Substring(l.IndexOf("name:") + 5).Split('<')[0]);
		// TimeAllLevels comes last, reported only after the second level's result.
		Assert.Equal(new[] { "BeatLevel_1", "GetGoldFrame_1", "TimeAllLevels" }, reported);
	}

	[Fact]
	public void TweetingForALifeWaitsForTwitterWhichNeverAnswersAndReturnsToTheOfferWithoutALife()
	{
		Content content = new Content();
		// No base lives, so the first death brings up the save-me offer.
		content.design.baseLives = 0;
		LevelContent level = new LevelContent(content);
		level.Play();
		EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);

		// Past the checkpoint into the spikes with no life left: the save-me offer.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		content.Reach<StateGameAskSaveMe>();
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Frames(60);
		Content.Tap(View<ViewGameAskSaveMe>().buttonTwitterPackSmall);
		// Tapping the small Twitter pack moves to the tweeting step within a short bound, and the
		// waiting view shows.
		content.Reach<StateTweetingPre>(5);
		Content.Frames(30);
		Assert.Equal(global::View.State.SHOWING, View<ViewWaitingForTwitter>().state);

		// The default service never answers: after its ten seconds the offer is back, no life given, no post shown.
		Content.Frames(9 * 60);
		// Nine seconds in, the state is still waiting.
		Assert.IsType<StateTweetingPre>(content.State);
		content.Reach<StateGameAskSaveMe>(90);
		Content.Frames(60);
		Assert.Equal(global::View.State.SHOWING, View<ViewGameAskSaveMe>().state);
		Assert.NotEqual(global::View.State.SHOWING, View<ViewTweeting>().state);
		// The lives display still reads "00": no life was granted.
		Assert.Equal("00", View<ViewGameRunning>().livesText.text);
	}

	[Fact]
	public void TheRecordingToggleWithoutRecordingSupportShowsItsMessageAndChangesNothing()
	{
		Content content = new Content();
		Text(content, "OLD_DEVICE", "Recording is not available on this device");
		LevelContent level = new LevelContent(content);
		level.Play();
		ViewInfoMessage message = View<ViewInfoMessage>();
		message.keyEveryplayDissabledDueToOldDevice = "OLD_DEVICE";
		// A recording mark on the HUD, shown only while recording is on.
		GameObject mark = new GameObject("RecordingMark");
		mark.transform.SetParent(View<ViewGameRunning>().transform, false);
		// With recording off, the component keeps the mark hidden from the start.
		mark.AddComponent<ActiveIfRecordingEnabled>();
		Assert.False(mark.activeSelf);

		// The recording button on the game HUD.
		Content.Tap(View<ViewGameRunning>().buttonEveryplay);
		Content.Frames(60);
		Assert.Equal(global::View.State.SHOWING, message.state);
		Assert.Equal("Recording is not available on this device", message.textMessage.GetComponent<tk2dTextMesh>().text);
		Assert.IsType<StateGameRunning>(content.State);
		// The recording object, found by its tag, stays inactive.
		Assert.False(GameObject.FindGameObjectWithTag(HelloEveryplay.TAG).GetComponent<HelloEveryplay>().isActive);
		Assert.False(mark.activeSelf);
		Assert.NotEqual(global::View.State.SHOWING, View<ViewOverlayRecording>().state);
	}
}
