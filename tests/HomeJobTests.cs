/*
 * Drives the menu screens end to end through Content: each test builds a fresh Content, enters
 * home, then taps buttons and steps frames, checking which application state is reached and what
 * the views show. Saved progress is written to PlayerPrefs before the Content is made, so the
 * screens read it as they open. The game-finished test gives its two sequences five-second clips
 * so that both the tapped path and the untouched path through the ending and credits finish in
 * bounded time.
 */
using System;
using RenvaTra.Applications;
using Sequences;
using Sequences.Actions;
using UnityEngine;
using Xunit;

/// <summary>The home, level select and game-finished jobs, each run from the program's start.</summary>
public class HomeJobTests : EngineTest
{
	[Fact]
	public void HomeCountsDeathsQuitsAndLeadsToLevelSelectAndStore()
	{
		// Ten thousand saved deaths is one past the largest count the counter shows, so it reads
		// ">9999" instead of the number.
		PlayerPrefs.SetString("deaths", "{\"deaths\":10000}");
		PlayerPrefs.Save();
		Content content = new Content();
		content.Home();
		ViewHome home = UnityEngine.Object.FindObjectOfType<ViewHome>();
		Assert.Equal(">9999", home.textDeathCounter.text);

		// Escape is held for just one frame, the way a single back-key press arrives.
		EngineHost.SetKey(KeyCode.Escape, true);
		Content.Frames(1);
		EngineHost.SetKey(KeyCode.Escape, false);
		Assert.True(Application.quitRequested);
		// The flag is cleared so the next assertion shows that the quit button alone requests
		// quitting.
		Application.quitRequested = false;
		Content.Tap(home.buttonQuit);
		Assert.True(Application.quitRequested);

		LevelSelectAndBack(content, home);
		Content.Tap(home.buttonSwagStore);
		content.Reach<StateSwagStore>();
		Content.Frames(2);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ViewSwagStore>());
	}

	/// <summary>
	/// Goes to the level select and back, leaving home showing for the caller's next tap; the
	/// frames after each Reach let the entered state's view come up before a button in it is
	/// tapped.
	/// </summary>
	internal static void LevelSelectAndBack(Content content, ViewHome home)
	{
		Content.Tap(home.buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Content.Frames(2);
		Content.Tap(UnityEngine.Object.FindObjectOfType<ViewLevelSelect>().buttonBack);
		content.Reach<StateHome>();
		Content.Frames(2);
	}

	[Fact]
	public void LevelSelectUnlocksAfterTheRequiredLevelAndShowsChallengesOnceEarned()
	{
		// Only Level1 has a saved time, so it and the level after it are open and the third is
		// not.
		ViewLevelSelect view = LevelSelect("{\"levels\":{\"Level1\":{\"time\":12.5,\"deaths\":2}}}", null);
		LevelButton[] buttons = view.buttonArrayLevels;
		Assert.Equal(new[] { "1", "2", "3" }, Array.ConvertAll(buttons, b => Text(b, "TextButton").text));
		// A locked level's label is dimmed to alpha 0.3, while the two open ones stay fully
		// opaque.
		Assert.Equal(new[] { 1f, 1f, 0.3f }, Array.ConvertAll(buttons, b => Text(b, "TextButton").color.a));
		Assert.Equal("00:12.50", Text(buttons[0], "TextTime").text);
		// The painting's cover is off only for the level that has a time.
		Assert.Equal(new[] { false, true, true }, Array.ConvertAll(buttons, b => b.painting.transform.Find("Cover").gameObject.activeSelf));
		// Tapping the locked third level starts nothing: five frames later the state is still the
		// level select.
		Content.Tap(buttons[2]);
		Content.Frames(5);
		Assert.IsType<StateLevelSelect>(content.State);
		Assert.False(view.buttonOneLifeChallenge.gameObject.activeSelf);
		Assert.False(view.buttonTimeAttack.gameObject.activeSelf);
		// Level1 was finished once, with 2 deaths, so 1 of 3 levels is finished and 0 of 3 are
		// finished without a death.
		Assert.Equal("0/3", view.textForeshadowingOneLifeChallenge.text);
		Assert.Equal("1/3", view.textForeshadowingTimeAttack.text);
		Content.Tap(view.buttonBack);
		content.Reach<StateHome>();

		// Every level done, one with a death: time attack only.
		view = LevelSelect("{\"levels\":{\"Level1\":{\"time\":10,\"deaths\":0},\"Level2\":{\"time\":10,\"deaths\":1},\"Level3\":{\"time\":10,\"deaths\":0}}}", "{\"timeAttack\":83.456}");
		Assert.False(view.buttonOneLifeChallenge.gameObject.activeSelf);
		Assert.Equal("2/3", view.textForeshadowingOneLifeChallenge.text);
		Assert.True(view.buttonTimeAttack.gameObject.activeSelf);
		// 83.456 seconds is one minute and 23.456 seconds; the hundredths are cut, not rounded,
		// giving "01:23.45".
		Assert.Equal("01:23.45", view.textTimeAttack.text);

		// Every level done without a death: both challenges.
		view = LevelSelect("{\"levels\":{\"Level1\":{\"time\":10,\"deaths\":0},\"Level2\":{\"time\":10,\"deaths\":0},\"Level3\":{\"time\":10,\"deaths\":0}}}", null);
		Assert.True(view.buttonOneLifeChallenge.gameObject.activeSelf);
		Assert.False(view.foreshadowingOneLifeChallenge.activeSelf);
		Assert.Equal("0/3", view.textOneLifeChallenge.text);
		Assert.True(view.buttonTimeAttack.gameObject.activeSelf);
		Content.Tap(view.buttonArrayLevels[1]);
		content.Reach<StateGameStartup>();
	}

	/// <summary>
	/// Set by LevelSelect on each call and used by the test after it, so every call replaces the
	/// run the previous call left.
	/// </summary>
	Content content;

	/// <summary>A new run with the saved levels (and time-attack record), taken from home to the level select.</summary>
	ViewLevelSelect LevelSelect(string levels, string timeAttack)
	{
		// Prefs are written and saved before the Content is made and home is entered, so the level
		// select reads them when it first shows.
		NewRun();
		PlayerPrefs.SetString("levels", levels);
		if (timeAttack != null)
			PlayerPrefs.SetString("timeAttack", timeAttack);
		PlayerPrefs.Save();
		content = new Content();
		content.Home();
		Content.Tap(UnityEngine.Object.FindObjectOfType<ViewHome>().buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Content.Frames(2);
		return UnityEngine.Object.FindObjectOfType<ViewLevelSelect>();
	}

	/// <summary>
	/// Finds a text mesh by object name among the button's children, inactive ones included, and
	/// gives null when no child has that name.
	/// </summary>
	static tk2dTextMesh Text(Component button, string name)
	{
		return Array.Find(button.GetComponentsInChildren<tk2dTextMesh>(true), t => t.name == name);
	}

	[Fact]
	public void GameFinishedPlaysTheEndingThenTheCreditsAndReturnsHome()
	{
		Content content = new Content();
		content.Home();
		// Looked up with inactive children included because the view stays hidden until its state
		// shows it.
		ViewGameFinished view = GameObject.Find("SceneGUI").GetComponentInChildren<ViewGameFinished>(true);
		Length(view.sequenceEnding, 5f);
		Length(view.sequenceCredits, 5f);

		// The last level's result leaves for the ending through the teardown, as its continue button does.
		((ApplicationState)content.State).ChangeState(new StateGameTeardown(new StateGameFinished()));
		content.Reach<StateGameFinished>();
		Content.Frames(2);
		Assert.Equal(View.State.SHOWING, view.state);
		Assert.True(view.sequenceEnding.isPlaying);
		Content.Tap(view.buttonContinue);
		Content.Frames(2);
		Assert.True(view.sequenceCredits.isPlaying);
		Content.Tap(view.buttonContinue);
		// The second continue skips the rest of the credits and leads home.
		content.Reach<StateHome>(30);

		// Left alone, the ending runs into the credits and the credits end at home.
		((ApplicationState)content.State).ChangeState(new StateGameTeardown(new StateGameFinished()));
		content.Reach<StateGameFinished>();
		// The bound of 900 leaves room for both five-second sequences to play through untouched.
		content.Reach<StateHome>(900);
	}

	/// <summary>Gives a view's sequence a clip of that many seconds.</summary>
	static void Length(SequencePlayer player, float seconds)
	{
		// The AnimationAction names the clip "Clip", which is what the sequence plays, so the
		// clip's length sets how long the sequence runs.
		Animation animation = player.gameObject.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = seconds, legacy = true }, "Clip");
		AnimationAction action = player.gameObject.AddComponent<AnimationAction>();
		action.animationStateName = "Clip";
	}
}
