using System;
using System.IO;
using InControl;
using RenvaTra.Globalization;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The system jobs, each run from the program's start: fetched settings, saved progress, music and beat,
/// localised texts, menu input of every kind, the screenshot key and the PlayerPrefs check screen.
/// </summary>
public class SystemJobTests : EngineTest
{
	/// <summary>The view of type T in the loaded scenes, shown or not.</summary>
	static T Shown<T>() where T : View
	{
		foreach (ViewManager manager in Object.FindObjectsOfType<ViewManager>())
			if (manager.GetView<T>() != null)
				return manager.GetView<T>();
		return null;
	}

	static void Touch(Component target)
	{
		Vector2 screen = target.GetComponentInParent<Camera>().WorldToScreenPoint(target.transform.position);
		EngineHost.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = screen });
		Content.Frames(1);
		EngineHost.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = screen });
		Content.Frames(1);
		EngineHost.SetTouches();
		Content.Frames(1);
	}

	[Fact]
	public void SettingsFetchedWhileTheIntroPlaysGiveTheHomeTheVideoOfTheirEpisodeMarkedNewUntilSeen()
	{
		string url;
		using (SettingsServer.Serve(() => "{\"music-store\":{\"url\":\"http://store.test/music\"},\"watch-max-die\":{\"url\":\"http://video.test/max\",\"index\":1}}", out url))
		{
			Content content = new Content();
			SettingsFetcher.SETTINGS_JSON_URL = url;
			EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			content.Start();
			content.Reach<StateIntroSequence>();
			// The home's picture of each episode, as its scene holds them (listed by the editor's validation).
			RendererRadioList images = Shown<ViewHome>().watchMaxImages;
			MeshRenderer[] episodes = new MeshRenderer[3];
			for (int i = 0; i < episodes.Length; i++)
				episodes[i] = Build.Make<MeshRenderer>("Episode" + i, images.transform);
			images.Validate();
			SettingsFetcher fetcher = Object.FindObjectOfType<SettingsFetcher>();
			SettingsServer.AwaitFetch(fetcher);
			Content.Press(KeyCode.Space);
			content.Reach<StateHome>();
			Content.Frames(2);

			ViewHome home = Object.FindObjectOfType<ViewHome>();
			Assert.True(home.buttonWatchMax.gameObject.activeSelf);
			Assert.False(home.buttonBuyMusic.gameObject.activeSelf);
			Assert.True(home.groupNewVideo.activeSelf);
			Assert.Equal(new[] { false, true, false }, Array.ConvertAll(episodes, e => e.enabled));

			// Watched, the video is no longer marked new on the next visit home.
			Content.Tap(home.buttonWatchMax);
			Assert.Equal(new[] { "http://video.test/max" }, Application.openedURLs);
			HomeJobTests.LevelSelectAndBack(content, home);
			Assert.False(home.groupNewVideo.activeSelf);
		}
	}

	/// <summary>
	/// The level content (the player's default swag, no rewards) with a short level as the level's scene: ground,
	/// the start point, spikes four steps on and the goal nine steps on.
	/// </summary>
	static void ShortLevel(Content content, int index)
	{
		content.design.rewards.Add(new GameDesign.RewardGroup { rewards = new System.Collections.Generic.List<GameDesign.Reward>() });
		LevelContent.Short(content, index, new Vector3(0f, 0.5f, 0f), 9f, scene =>
		{
			KillZone spikes = Build.Make<KillZone>("Spikes", scene);
			spikes.transform.position = new Vector3(4f, 0.5f, 0f);
			Build.Set(spikes, "root", spikes.transform);
			Build.Set(spikes, "playerDeathSounds", new[] { AudioClip.Create("Death", 4410, 1, 44100, false) });
		});
	}

	/// <summary>From home to level select, where the level's button starts it.</summary>
	static void StartLevel(Content content, int index)
	{
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Content.Frames(2);
		Content.Tap(Shown<ViewLevelSelect>().buttonArrayLevels[index]);
		content.Reach<StateGameRunning>();
	}

	/// <summary>Holds the key until the machine is in a state of type T.</summary>
	static void Hold<T>(Content content, KeyCode key) where T : class
	{
		EngineHost.SetKey(key, true);
		content.Reach<T>();
		EngineHost.SetKey(key, false);
		Content.Frames(1);
	}

	/// <summary>Runs right, jumping over the spikes, until the level's result shows.</summary>
	static void RunAndJump<T>(Content content) where T : class
	{
		EngineHost.SetKey(KeyCode.RightArrow, true);
		PlayerController player = Object.FindObjectOfType<PlayerController>();
		for (int i = 0; i < 600 && !(content.State is T); i++)
		{
			EngineHost.SetKey(KeyCode.Space, player.transform.position.x > 0.3f && player.transform.position.x < 1.5f);
			Content.Frames(1);
		}
		EngineHost.SetKey(KeyCode.RightArrow, false);
		content.Reach<T>();
	}

	[Fact]
	public void ProgressIsSavedAndANewStartLoadsIt()
	{
		Content content = new Content(1);
		ShortLevel(content, 0);
		content.Home();
		StartLevel(content, 0);
		// Into the spikes and, from the start again, over them to the goal.
		Hold<StateGameReset>(content, KeyCode.RightArrow);
		content.Reach<StateGameRunning>();
		RunAndJump<StateGameResult>(content);
		Content.Frames(60);
		string best = content.levels[0].GetBestTimeAsString();
		Assert.NotEqual("", best);

		NewRun();
		Content again = new Content(1);
		ShortLevel(again, 0);
		again.Home();
		Assert.Equal("x1", Object.FindObjectOfType<ViewHome>().textDeathCounter.text);
		Assert.Equal(best, again.levels[0].GetBestTimeAsString());
		// The death before any checkpoint is wiped by the restart from the start (StateGameReset): a clean run.
		Assert.Equal(0, again.levels[0].fewestDeaths);

		// Every level done, the time attack opens; its record is kept for the next start.
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonLevelSelect);
		again.Reach<StateLevelSelect>();
		Content.Frames(2);
		Content.Tap(Shown<ViewLevelSelect>().buttonTimeAttack);
		again.Reach<StateGameRunning>();
		RunAndJump<StateHome>(again);
		Assert.Equal(ApplicationSession.Mode.TimeAttack, again.root.session.mode);

		NewRun();
		Content third = new Content(1);
		third.Home();
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonLevelSelect);
		third.Reach<StateLevelSelect>();
		Content.Frames(2);
		Assert.Matches("^00:0[0-9]\\.[0-9][0-9]$", Shown<ViewLevelSelect>().textTimeAttack.text);
	}

	[Fact]
	public void MenuMusicPlaysAtHomeWithTheHomeStemAndTheBeatReachesListeners()
	{
		Content content = new Content();
		content.Home();
		MusicPlayer music = Object.FindObjectOfType<MusicPlayer>();
		int ticks = 0;
		content.global.signalMetronomeTick.AddListener(s => ticks++, Metronome.GROUP_APP_SESSION);
		Content.Frames(70);

		Assert.True(music.mainMusic.isPlaying);
		Assert.Equal("Menu", music.mainMusic.clip.name);
		Assert.Equal(0f, music.stems[(int)MusicPlayer.Stem.INTRO].Volume);
		Assert.Equal(1f, music.stems[(int)MusicPlayer.Stem.HOME_MENU].Volume);
		Assert.Equal(0f, music.stems[2].Volume);
		// 108 beats a minute in quarters: 7.2 ticks a second.
		Assert.InRange(ticks, 8, 9);
	}

	[Fact]
	public void TheResultShowsTheCatsQuoteAndTheShareTextInThePlayersLanguage()
	{
		Content content = new Content(2);
		content.strings.entries.Add(new StringDatabase.Entry { key = "dialogue0", language = Globalizer.Language.SWEDISH, text = "Bra sprungit!" });
		content.strings.entries.Add(new StringDatabase.Entry { key = "dialogue0", language = Globalizer.Language.ENGLISH, text = "Well<b>run!" });
		content.strings.entries.Add(new StringDatabase.Entry { key = "TV_NONE", language = Globalizer.Language.ENGLISH, text = "Nothing to share" });
		ShortLevel(content, 0);
		ShortLevel(content, 1);
		content.Home();
		Shown<ViewGameResult>().keyTVNoEveryplay = "TV_NONE";
		StartLevel(content, 0);
		RunAndJump<StateGameResult>(content);
		Content.Frames(60);

		ViewGameResult result = Shown<ViewGameResult>();
		Assert.Equal(View.State.SHOWING, result.state);
		Assert.Equal("Well\nrun!", result.dialogueText.GetComponent<tk2dTextMesh>().text);
		Assert.Equal("Nothing to share", result.tvText.GetComponent<tk2dTextMesh>().text);
	}

	/// <summary>Holds the pad's stick toward the screen point until the pointer is on it.</summary>
	static void PadTo(Vector2 target)
	{
		for (int i = 0; i < 120; i++)
		{
			Vector2 d = target - ControllerEmulatedFingerSession.pointerPosition;
			InputControlHost.SetHeld(InputControlType.LeftStickRight, d.x > 20f);
			InputControlHost.SetHeld(InputControlType.LeftStickLeft, d.x < -20f);
			InputControlHost.SetHeld(InputControlType.LeftStickUp, d.y > 20f);
			InputControlHost.SetHeld(InputControlType.LeftStickDown, d.y < -20f);
			Content.Frames(1);
		}
	}

	[Fact]
	public void MenusTakeTheMouseTouchesAndThePadPointer()
	{
		Content content = new Content();
		content.Home();
		ViewHome home = Object.FindObjectOfType<ViewHome>();
		Camera camera = home.GetComponent<Camera>();
		Assert.Equal(new Vector2(640f, 360f), ControllerEmulatedFingerSession.pointerPosition);

		Content.Tap(home.buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Touch(Shown<ViewLevelSelect>().buttonBack);
		content.Reach<StateHome>();

		// The pad's stick moves the pointer (drawn by ViewPointer) onto the store button, and A presses it.
		home.buttonSwagStore.transform.position = home.transform.position + new Vector3(3f, 2f, 0f);
		Vector2 target = camera.WorldToScreenPoint(home.buttonSwagStore.transform.position);
		try
		{
			// The pointer starts slow: two frames of the stick move it a few pixels, not full speed's 33 a frame.
			InputControlHost.SetHeld(InputControlType.LeftStickRight, true);
			Content.Frames(2);
			InputControlHost.SetHeld(InputControlType.LeftStickRight, false);
			Assert.InRange(ControllerEmulatedFingerSession.pointerPosition.x, 640.5f, 650f);
			PadTo(target);
			Assert.InRange(Vector2.Distance(target, ControllerEmulatedFingerSession.pointerPosition), 0f, 30f);
			Assert.Equal((Vector3)ControllerEmulatedFingerSession.pointerPosition, Object.FindObjectOfType<ViewPointer>().transform.Find("Pointer").localPosition);
			InputControlHost.SetHeld(InputControlType.Action1, true);
			Content.Frames(1);
			InputControlHost.SetHeld(InputControlType.Action1, false);
			content.Reach<StateSwagStore>();
		}
		finally
		{
			InputControlHost.ReleaseAll();
		}
		// The store selects its exit button for the pad: the selection marker shows on it.
		ViewSwagStore store = Shown<ViewSwagStore>();
		Content.Frames(1);
		Assert.Equal(store.buttonExit.transform.position, store.selectionMarker.transform.position);
	}

	[Fact]
	public void KeyXSavesAScreenshotEachPress()
	{
		string folder = Path.Combine(Path.GetTempPath(), "renvatra-shots-" + Guid.NewGuid());
		Directory.CreateDirectory(Path.Combine(folder, "SuperSize"));
		string current = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			new GameObject("Screenshot").AddComponent<SuperSizeScreenshot>();
			Content.Frames(1);
			Content.Press(KeyCode.X);
			Content.Press(KeyCode.X);
			string[] shots = Directory.GetFiles(Path.Combine(folder, "SuperSize"));
			Array.Sort(shots);
			Assert.Equal(2, shots.Length);
			Assert.Matches("Screenshot_[0-9]+_0_Widescreen\\.png$", shots[0]);
			Assert.Matches("Screenshot_[0-9]+_1_Widescreen\\.png$", shots[1]);
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ThePlayerPrefsScreenSavesOnTheLeftTabAndShowsWhatItReadsOnTheRight()
	{
		new GameObject("PlayerPrefsTest").AddComponent<PlayerPrefsTest>();
		Content.Frames(1);
		Content.Press(KeyCode.Q);

		NewRun();
		new GameObject("PlayerPrefsTest").AddComponent<PlayerPrefsTest>();
		Content.Frames(1);
		Assert.Equal(new[] { "Status: Ready", "intKeyTest: 0", "floatKeyTest: 0", "stringKeyTest: " }, EngineHost.guiLabels);
		EngineHost.SetKey(KeyCode.E, true);
		Content.Frames(1);
		Assert.Equal(new[] { "Status: Got Player Prefs.", "intKeyTest: 99", "floatKeyTest: 123.45", "stringKeyTest: hello world" }, EngineHost.guiLabels);
	}
}

