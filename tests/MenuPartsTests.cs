/*
 * Tests menu parts one at a time, each built under an inactive GUI object and woken together by
 * adding a ViewManager and activating it. Views get sequence clips of a set length so their
 * transitions take a known time. Run turns seconds into frames at 60 per second and calls a
 * per-frame hook such as touch input, the session clock or the metronome. The music tests build a
 * MusicPlayer over its child source, and the settings test points the fetcher at a local server,
 * putting the shared URL back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Net;
using RenvaTra.Globalization;
using RenvaTra.MultiTouch;
using RenvaTra.Signals;
using Sequences;
using Sequences.Actions;
using UnityEngine;
using Xunit;

/// <summary>The menu parts: views and their transitions, buttons, texts, the beat, music stems, settings, level times.</summary>
public class MenuPartsTests : EngineTest
{
	/// <summary>Steps the engine for the seconds given, calling each after every frame as the start does.</summary>
	static void Run(float seconds, Action each = null)
	{
		// Seconds become frames at 60 per second, rounded: 0.4 s is 24 frames and 1/60 s is one.
		for (int i = Mathf.RoundToInt(seconds * 60f); i > 0; i--)
		{
			EngineHost.Step();
			if (each != null)
				each();
		}
	}

	/// <summary>A view under gui whose in and out sequences each play one clip of the seconds given.</summary>
	static T MakeView<T>(GameObject gui, float seconds) where T : View
	{
		T view = Build.Make<T>(typeof(T).Name, gui.transform);
		foreach (SequencePlayer player in view.GetComponentsInChildren<SequencePlayer>(true))
		{
			// Every SequencePlayer under the view, in and out alike, gets the same clip, so both
			// transitions last the given seconds.
			player.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = seconds }, "Transition");
			player.gameObject.AddComponent<AnimationAction>().animationStateName = "Transition";
		}
		return view;
	}

	/// <summary>Wakes the GUI scene's root: the ViewManager takes the views below it and hides them.</summary>
	static ViewManager Open(GameObject gui, StringDatabase database = null)
	{
		// The manager is added while gui is inactive and gets its string database before gui is
		// activated, so it wakes with the database already in place.
		ViewManager manager = gui.AddComponent<ViewManager>();
		Build.Set(manager, "stringDatabase", database ?? ScriptableObject.CreateInstance<StringDatabase>());
		gui.SetActive(true);
		return manager;
	}

	/// <summary>The music player with its source on the child its code names (TAG, "MainMusic").</summary>
	static MusicPlayer MakeMusicPlayer()
	{
		GameObject go = new GameObject("Music");
		// Kept inactive until the source child exists, so MusicPlayer wakes with its source
		// already there.
		go.SetActive(false);
		GameObject source = new GameObject(MusicPlayer.TAG);
		source.transform.SetParent(go.transform, false);
		source.AddComponent<AudioSource>();
		MusicPlayer music = go.AddComponent<MusicPlayer>();
		go.SetActive(true);
		return music;
	}

	static GameObject ClosedScene()
	{
		GameObject gui = new GameObject("GUI");
		// Inactive so the views built under it do not wake until Open activates it.
		gui.SetActive(false);
		return gui;
	}

	[Fact]
	public void ViewsTransitionInAndOutThroughTheirSequences()
	{
		GameObject gui = ClosedScene();
		ViewSplash splash = MakeView<ViewSplash>(gui, 0.5f);
		ViewWallpaper wallpaper = MakeView<ViewWallpaper>(gui, 0.5f);
		ViewManager manager = Open(gui);
		// Waking hides every view the manager took in.
		Assert.Equal(View.State.HIDING, splash.state);
		Assert.False(splash.gameObject.activeSelf);

		manager.SetShowingViews(splash);
		Assert.Equal(View.State.TRANSITIONING_IN, splash.state);
		Assert.True(splash.GetComponent<Camera>().enabled);
		Run(0.4f);
		// At 0.4 s into a 0.5 s transition, the manager still reports it running.
		Assert.True(manager.IsTransitioning());
		Run(0.2f);
		Assert.Equal(View.State.SHOWING, splash.state);
		Assert.Equal(View.State.HIDING, wallpaper.state);

		List<string> log = new List<string>();
		manager.TransitionOut(splash, () => log.Add("splash out"));
		manager.TransitionIn(wallpaper, () => log.Add("wallpaper in"));
		Assert.Equal(View.State.TRANSITIONING_OUT, splash.state);
		Run(0.4f);
		Assert.Empty(log);
		Run(0.2f);
		// Both callbacks come between 0.4 s and 0.6 s after the calls, in the order the calls were
		// made.
		Assert.Equal(new[] { "splash out", "wallpaper in" }, log);
		Assert.Equal(View.State.HIDING, splash.state);
		Assert.False(splash.GetComponent<Camera>().enabled);
		Assert.False(splash.gameObject.activeSelf);
		Assert.Equal(View.State.SHOWING, wallpaper.state);
		Assert.False(manager.IsTransitioning());
	}

	[Fact]
	public void AHeldButtonTiltsALeftOneIsReleasedOutsideAndAViewGoingOutRefusesTaps()
	{
		GameObject gui = ClosedScene();
		ViewSplash view = MakeView<ViewSplash>(gui, 0.5f);
		Camera camera = view.GetComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 360f; // a world unit a pixel; the screen's centre is the view's origin
		DefaultButton button = Build.Make<DefaultButton>("ButtonPlay", view.transform);
		button.GetComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		button.transform.localPosition = Vector3.zero;
		ViewManager manager = Open(gui);
		List<string> log = new List<string>();
		button.onPressed = f => log.Add("pressed");
		button.onReleaseInside = f => log.Add("inside");
		button.onReleaseOutside = f => log.Add("outside");
		Action touch = MultiTouchInput.Update;

		manager.SetShowingViews(view);
		// (650, 370) is 10 pixels from (640, 360) on each axis, inside the box's 50-pixel half
		// width, so the press lands and the button tilts.
		EngineHost.SetMouse(new Vector3(650f, 370f, 0f), true);
		Run(1f / 60f, touch);
		Assert.NotEqual(Quaternion.identity, button.transform.rotation);
		// Dragged to x = 900, 260 pixels from the button and outside the box; releasing there
		// reports outside and undoes the tilt.
		EngineHost.SetMouse(new Vector3(900f, 360f, 0f), true);
		Run(1f / 60f, touch);
		EngineHost.SetMouse(new Vector3(900f, 360f, 0f), false);
		Run(1f / 60f, touch);
		Assert.Equal(Quaternion.identity, button.transform.rotation);
		Assert.Equal(new[] { "pressed", "outside" }, log);

		// Going out, the view stays on screen but its tk2dUICamera is off: taps are refused.
		view.TransitionOut();
		Assert.True(view.gameObject.activeInHierarchy);
		EngineHost.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Began, position = new Vector2(640f, 360f) });
		Run(1f / 60f, touch);
		EngineHost.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Ended, position = new Vector2(640f, 360f) });
		Run(1f / 60f, touch);
		// The touch on the button's centre adds nothing: the log still holds only the two earlier
		// entries.
		Assert.Equal(2, log.Count);
	}

	[Fact]
	public void AnUpgradeTextIsLocalisedWithItsTokensFilled()
	{
		StringDatabase database = ScriptableObject.CreateInstance<StringDatabase>();
		// The text carries two tokens, which are filled from the component's current and max.
		database.entries.Add(new StringDatabase.Entry { key = "LIFE_TIERS", language = Globalizer.Language.ENGLISH, text = "<current>/<max> lives" });
		GameObject gui = ClosedScene();
		ViewSplash view = MakeView<ViewSplash>(gui, 0.5f);
		GlobalizedUpgradeText tiers = Build.Make<GlobalizedUpgradeText>("Max Count", view.transform);
		tiers.key = "LIFE_TIERS";

		// Opened with this database so the key can be looked up; ApplyAllContexts then fills the
		// tokens, and 2 and 5 give "2/5 lives".
		Open(gui, database);
		tiers.current = 2;
		tiers.max = 5;
		tiers.ApplyAllContexts();
		Assert.Equal("2/5 lives", tiers.GetComponent<tk2dTextMesh>().text);
	}

	[Fact]
	public void AOneShotListenerHearsOneTickAndTheBeatStopsWithTheMusic()
	{
		MusicPlayer music = MakeMusicPlayer();
		// Ten seconds of stereo at 44100 Hz, so the music outlasts the few seconds this test runs.
		Build.Set(music, "menuMusic", AudioClip.Create("Menu", 44100 * 10, 2, 44100, false));
		music.Setup(new SheTimeProvider());
		SignalMetronomeTick signal = ScriptableObject.CreateInstance<SignalMetronomeTick>();
		int ticks = 0, oneShots = 0;
		signal.AddListener(s => ticks++, Metronome.GROUP_APP_SESSION);
		// A ONE_SHOT listener is heard on one tick only: after a full second of ticks its count is
		// 1.
		signal.AddListener(s => oneShots++, SignalMetronomeTick.ONE_SHOT);
		Metronome metronome = new Metronome(Metronome.BPM, music.mainMusic, signal);
		metronome.StartOrResume();

		Run(1f, metronome.Update);
		Assert.Equal(1, oneShots);

		// A pause and resume part way through an atom (6125 samples, some 8.3 frames) keeps the part already played.
		int atTick = ticks;
		// Steps one frame at a time until the next tick, so that the four frames after it land
		// part way into an atom.
		for (int i = 0; i < 30 && ticks == atTick; i++)
			Run(1f / 60f, metronome.Update);
		Run(4f / 60f, metronome.Update);
		metronome.Pause();
		metronome.StartOrResume();
		atTick = ticks;
		int frames = 0;
		for (; frames < 30 && ticks == atTick; frames++)
			Run(1f / 60f, metronome.Update);
		// A resume that restarted the atom would need about 8.3 frames; 4 to 6 frames means only
		// the roughly 4.3 frames left were waited.
		Assert.InRange(frames, 4, 6);

		// The beat follows the music, not the frames.
		int heard = ticks;
		// With the music paused, a second of frames brings no ticks.
		music.Pause();
		Run(1f, metronome.Update);
		Assert.Equal(heard, ticks);
	}

	[Fact]
	public void AStemFadesInWhileRequestedAndOutAfterTheLastRequest()
	{
		MusicPlayer music = MakeMusicPlayer();
		MusicStem stem = Build.Make<MusicStem>("StemMenu", music.transform);
		// A linear curve over one second, so the volume tracks the elapsed fade time directly: 0.5
		// s in gives about 0.5.
		Build.Set(stem, "fadeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
		stem.stem.volume = 0f;
		music.stems = new[] { stem };
		SheTimeProvider sheTime = new SheTimeProvider();
		music.Setup(sheTime);
		// The stem fades on the session clock, which is stepped here once per frame.
		Action clock = () => sheTime.Update(Time.deltaTime);
		IStemRequest home = new GenericStemRequester(), levelSelect = new GenericStemRequester();

		music.AddStemRequest(home, (int)MusicPlayer.Stem.INTRO);
		Run(0.5f, clock);
		Assert.InRange(stem.Volume, 0.4f, 0.6f);
		Run(0.6f, clock);
		Assert.Equal(1f, stem.Volume);

		music.AddStemRequest(levelSelect, 0);
		// The second request is added before the first is removed, so the stem is never left
		// unrequested and stays at full volume.
		music.RemoveStemRequest(home, 0);
		Run(1.1f, clock);
		Assert.Equal(1f, stem.Volume);

		// With no request left, the stem fades out over the same second.
		music.RemoveStemRequest(levelSelect, 0);
		Run(0.5f, clock);
		Assert.InRange(stem.Volume, 0.4f, 0.6f);
		Run(0.6f, clock);
		Assert.Equal(0f, stem.Volume);
	}

	[Fact]
	public void SettingsWithoutAnEpisodeIndexGiveNone()
	{
		string url;
		// The local server answers with URLs for both entries but no episode index.
		HttpListener server = SettingsServer.Serve(() => "{\"music-store\":{\"url\":\"http://store.test/music\"},\"watch-max-die\":{\"url\":\"http://video.test/max\"}}", out url);
		string defaultUrl = SettingsFetcher.SETTINGS_JSON_URL;
		// The fetch URL is static, so it is swapped here and put back in finally, and the server
		// is closed there too, even if an assertion fails.
		SettingsFetcher.SETTINGS_JSON_URL = url;
		try
		{
			SettingsFetcher fetcher = new GameObject("SettingsFetcher").AddComponent<SettingsFetcher>();
			fetcher.timeoutDuration = 5f;
			SettingsServer.AwaitFetch(fetcher);
			Assert.True(fetcher.hasFetched);
			Assert.Equal("http://video.test/max", fetcher.watchMaxDieURL);
			// With no index given, the fetcher reports the NONE constant.
			Assert.Equal(SettingsFetcher.WATCH_MAX_DIE_INDEX_NONE, fetcher.watchMaxDieIndex);
		}
		finally
		{
			SettingsFetcher.SETTINGS_JSON_URL = defaultUrl;
			server.Close();
		}
	}

	[Fact]
	public void NoBestTimeReadsEmptyAndATimeOfAnHourOrMoreShowsItsHours()
	{
		LevelObject level = ScriptableObject.CreateInstance<LevelObject>();
		// A new level with no best time gives an empty string.
		Assert.Equal("", level.GetBestTimeAsString());
		// 3725.5 s is 1 h, 2 min and 5.5 s, so the hours field appears: "01:02:05.50".
		Assert.Equal("01:02:05.50", level.GetTimeAsString(3725.5f));
	}
}
