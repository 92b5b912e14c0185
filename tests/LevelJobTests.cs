using System;
using System.Collections.Generic;
using System.IO;
using Sequences;
using Sequences.Actions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The level jobs (starting a level, running and jumping, the goal, the result), run from ApplicationRoot on the content that Content and LevelContent register.</summary>
public class LevelJobTests : EngineTest
{
	[Fact]
	public void StartingALevelFromLevelSelectLoadsItShowsLivesFlagsAndGoldAndRunsFromTheStart()
	{
		Content content = new Content();
		LevelContent level = new LevelContent(content);
		content.Home();
		// The HUD's scene leaves out the optional hold-jump hint's out sequence.
		Build.Set(Object.FindObjectOfType<ViewHome>().GetComponentInParent<ViewManager>().GetView<ViewGameRunning>(), "sequenceHoldOut", null);

		level.Play();
		Content.Frames(60);
		Assert.IsType<StateGameRunning>(content.State);

		// Both scenes loaded: the level's root under the level's name and the game's.
		GameRoot game = Object.FindObjectOfType<GameRoot>();
		Assert.Equal("SceneGame", game.name);
		Assert.Equal("Level1", Object.FindObjectOfType<LevelRoot>().name);
		Assert.Same(level.root, Object.FindObjectOfType<LevelRoot>());
		Assert.Same(level.start, level.root.playerStartPoint);

		// The HUD: lives at the design's maximum, no flag of one passed, the gold balance (a first run's bonus).
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		Assert.Equal(View.State.SHOWING, hud.state);
		Assert.Equal("03", hud.livesText.text);
		Assert.Equal("3", hud.livesMaxText.text);
		Assert.Equal("00", hud.textFlagsCurrent.text);
		Assert.Equal("01", hud.textFlagsMax.text);
		hud.tickingGold.SetText(1f); // where the gold sequence's animation (an asset) ends its count
		Assert.Equal("50000", hud.textGold.text);

		// The player stands at the start point with the camera on it, and the camera's left limit is there.
		float startX = game.player.cameraTarget.position.x;
		Assert.Equal(LevelContent.startAt.x, game.player.transform.position.x, 2);
		Assert.Equal(startX, game.followCamera.minX, 2);
		Assert.Equal(startX, game.followCamera.transform.position.x, 2);
	}

	/// <summary>From home (or wherever the program is) to the level select.</summary>
	static ViewLevelSelect LevelSelect(Content content)
	{
		content.Reach<StateHome>();
		Content.Frames(2);
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Content.Frames(2);
		return Object.FindObjectOfType<ViewLevelSelect>();
	}

	/// <summary>Holds Run until the machine is in a state of type T; returns the levels run on the way, in order.</summary>
	static List<string> RunUntil<T>(Content content) where T : class
	{
		List<string> levels = new List<string>();
		EngineHost.SetKey(KeyCode.RightArrow, true);
		for (int i = 0; i < 3000 && !(content.State is T); i++)
		{
			EngineHost.Step();
			LevelRoot root = Object.FindObjectOfType<LevelRoot>();
			if (content.State is StateGameRunning && root != null && !levels.Contains(root.name))
				levels.Add(root.name);
		}
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Frames(1);
		Assert.IsType<T>(content.State);
		return levels;
	}

	static int Gold
	{
		get { return (int)Unibiller.GetCurrencyBalance("Gold"); }
	}

	/// <summary>A sequence of the view's (under "_Sequences") given a clip of that many seconds, as the scene's are.</summary>
	static SequencePlayer Lasting(View view, string name, float seconds)
	{
		SequencePlayer player = view.transform.Find("_Sequences/" + name).GetComponent<SequencePlayer>();
		Animation animation = player.gameObject.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = seconds, legacy = true }, "Clip");
		player.gameObject.AddComponent<AnimationAction>().animationStateName = "Clip";
		return player;
	}

	[Fact]
	public void RunMovesRightJumpRisesFromTheGroundTheCameraTimerAndMinimapFollowAndTheHintsGoWhenUsed()
	{
		Content content = new Content();
		LevelContent level = new LevelContent(content);
		level.Play();
		Content.Frames(30);
		GameRoot game = Object.FindObjectOfType<GameRoot>();
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		Transform player = game.player.transform;
		Transform marker = Array.Find(hud.minimap.GetComponentsInChildren<Transform>(true), t => t.name == "PlayerMarker");
		float camera = game.followCamera.transform.position.x, onMap = marker.localPosition.x;
		string time = hud.timerText.text;
		Assert.Equal(LevelContent.startAt.x, player.position.x, 2);

		// The hints of both screen halves, shown as the startup shows them (it hides them at once itself).
		SequencePlayer helpLeft = Lasting(hud, "SequenceHelpInLeft", 5f), helpRight = Lasting(hud, "SequenceHelpInRight", 5f);
		hud.PlayHelp();

		// Run held: the player runs right, the camera, the minimap's marker and the timer go with it; the left hint goes.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Content.Frames(40);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Frames(1);
		Assert.InRange(player.position.x, LevelContent.startAt.x + 4f, LevelContent.killZoneAt.x - 2f);
		Assert.True(game.followCamera.transform.position.x > camera + 1f);
		Assert.True(marker.localPosition.x > onMap);
		Assert.NotEqual(time, hud.timerText.text);
		Assert.False(helpLeft.isPlaying);
		Assert.True(helpRight.isPlaying);

		// Jump from the ground: up, and back down on the ground where it stood; the right hint goes.
		float x = player.position.x, peak = 0f;
		EngineHost.SetKey(KeyCode.Space, true);
		for (int i = 0; i < 200; i++)
		{
			Content.Frames(1);
			peak = Mathf.Max(peak, player.position.y);
		}
		EngineHost.SetKey(KeyCode.Space, false);
		Assert.True(peak > LevelContent.startAt.y + 3f);
		Assert.Equal(LevelContent.startAt.y, player.position.y, 1);
		Assert.Equal(x, player.position.x, 1);
		Assert.False(helpRight.isPlaying);
		Assert.IsType<StateGameRunning>(content.State);
	}

	[Fact]
	public void TheGoalEndsANormalLevelInItsResultAndTheChallengesRunOnThroughEveryLevelKeepingTheirRecordsThenHome()
	{
		Content content = new Content();
		for (int i = 0; i < content.levels.Count; i++)
		{
			LevelContent.Short(content, i, LevelContent.startAt, 6f);
			content.design.rewards.Add(new GameDesign.RewardGroup { rewards = new List<GameDesign.Reward>() });
		}
		// Every level done without a death: both challenges are earned.
		PlayerPrefs.SetString("levels", "{\"levels\":{\"Level1\":{\"time\":10,\"deaths\":0},\"Level2\":{\"time\":10,\"deaths\":0},\"Level3\":{\"time\":10,\"deaths\":0}}}");
		PlayerPrefs.Save();
		content.Home();
		ApplicationSession session = content.root.session;

		// Time attack: from the first level on, each goal starts the next, the last one goes home; the time is kept.
		ViewLevelSelect select = LevelSelect(content);
		Assert.Equal("", select.textTimeAttack.text);
		Content.Tap(select.buttonTimeAttack);
		Assert.Equal(new[] { "Level1", "Level2", "Level3" }, RunUntil<StateHome>(content));
		// Three runs of about 0.6 s each, added up and saved.
		Assert.InRange(session.fastestTimeAttack, 1.5f, 2.5f);
		Assert.Equal("{\"timeAttack\":" + session.fastestTimeAttack.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}", PlayerPrefs.GetString("timeAttack"));
		select = LevelSelect(content);
		Assert.NotEqual("", select.textTimeAttack.text);

		// The one-life challenge likewise; the furthest level reached is kept.
		Assert.Equal("0/3", select.textOneLifeChallenge.text);
		Content.Tap(select.buttonOneLifeChallenge);
		Assert.Equal(new[] { "Level1", "Level2", "Level3" }, RunUntil<StateHome>(content));
		Assert.Equal("{\"oneLifeChallenge\":{\"index\":3}}", PlayerPrefs.GetString("oneLifeChallenge"));
		select = LevelSelect(content);
		Assert.Equal("3/3", select.textOneLifeChallenge.text);

		// A level played on its own ends in its result.
		Content.Tap(select.buttonArrayLevels[1]);
		Assert.Equal(new[] { "Level2" }, RunUntil<StateGameResult>(content));
		Assert.Equal(ApplicationSession.Mode.Normal, session.mode);
	}

	[Fact]
	public void TheResultKeepsTheBestTimeAndFewestDeathsPaysGoldByTheDesignTagsUnlocksSavesAndGoesToTheStoreTheNextLevelOrHome()
	{
		Content content = new Content(2);
		LevelContent.Short(content, 0, LevelContent.startAt, 6f);
		// The next level starts further left, with a checkpoint where the last one started: reached only when passed.
		Checkpoint passed = null;
		LevelContent.Short(content, 1, LevelContent.startAt - Vector3.right * 2f, 6f, scene =>
			(passed = Build.Make<Checkpoint>("Checkpoint1", scene)).transform.position = LevelContent.startAt + Vector3.right * 0.5f);
		GameDesign design = content.design;
		design.baseRewardForLevelCompletion = 100;
		design.rewardTimesLevelNumber = 10;
		design.ps4LevelProgressBonus = 5;
		design.ps4LevelMultiplier = 0.1f;
		design.rewardPerUnusedLife = 10;
		design.ps4LivesMultiplier = 1f;
		design.rewardGoldFrameMultiplier = 2f;
		design.dailyFirstMultiplier = 1.5f;
		design.goldDiminishingReturns = 0.5f;
		// The first level rewards a hat (locked until a level gives it).
		SwagItem hat = ScriptableObject.CreateInstance<SwagItem>();
		hat.name = "Hat";
		design.rewards.Add(new GameDesign.RewardGroup { rewards = new List<GameDesign.Reward> { new GameDesign.Reward { reward = hat } } });
		design.rewards.Add(new GameDesign.RewardGroup { rewards = new List<GameDesign.Reward>() });
		// Level 1 was done today in 0.5 s with 3 deaths, its gold already halved once.
		DateTime today = DateTime.Today;
		PlayerPrefs.SetString("levels", "{\"levels\":{\"Level1\":{\"time\":0.5,\"deaths\":3,\"goldDiminishingReturns\":0.5,\"lastCompleted\":{\"year\":" + today.Year + ",\"month\":" + today.Month + ",\"day\":" + today.Day + "}}}}");
		PlayerPrefs.Save();
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		int gold;
		try
		{
			content.Home();
			// The hat's button on the store's strip.
			Transform views = Object.FindObjectOfType<ViewHome>().transform.parent;
			content.StoreButtons(views.GetComponentInChildren<ViewSwagStore>(true), hat);
			gold = Gold;
			Content.Tap(LevelSelect(content).buttonArrayLevels[0]);
			RunUntil<StateGameResult>(content);
			Content.Frames(30);
			ViewGameResult result = Object.FindObjectOfType<ViewGameResult>();

			// Slower than the best, without a death: the best time stays, the fewest deaths drop to 0.
			Assert.Equal(0.5f, content.levels[0].bestTime);
			Assert.Equal(0, content.levels[0].fewestDeaths);
			// (100 + (10·1 + 1·5)·1.1 + 10·3 lives) · 0.5 returns · 2 gold frame, not the first today: 146.
			Assert.Equal("+146", result.textGoldBonus.text);
			Assert.Equal("+0", result.textDailyBonusNumber.text);
			Assert.Equal(gold + 146, Gold);
			// The reward waits for the store, where Continue goes.
			Assert.Equal(SwagItem.Availability.WAITING_FOR_UNLOCK, hat.availability);
			Assert.True(result.iconSwag.enabled);
			Content.Tap(result.buttonContinue);
			content.Reach<StateSwagStore>();
			Content.Frames(2);

			// The store's exit leads on to the next level, the last: the first done today (×1.5); Home goes home.
			Content.Tap(Object.FindObjectOfType<ViewSwagStore>().buttonExit);
			Assert.Equal(new[] { "Level2" }, RunUntil<StateGameResult>(content));
			Assert.Same(passed, Object.FindObjectOfType<GameRoot>().player.currentCheckpoint);
			Content.Frames(30);
			// (100 + (10·2 + 2·5)·1.2 + 30) · 2 = 332, and half of it again for the first today.
			Assert.Equal("+332", result.textGoldBonus.text);
			Assert.Equal("+166", result.textDailyBonusNumber.text);
			Assert.Equal(gold + 146 + 498, Gold);
			Assert.True(result.buttonHome.gameObject.activeSelf);
			Content.Tap(result.buttonHome);
			content.Reach<StateHome>();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("name:BeatLevel_1", log.ToString());
		Assert.Contains("name:GetGoldFrame_1", log.ToString());
		Assert.Contains("name:TimeAllLevels", log.ToString());

		// All of it saved: a new start finds the records, the gold and the halved returns.
		float best = content.levels[1].bestTime;
		NewRun();
		Content again = new Content(2);
		new LevelContent(again, 0);
		again.Home();
		Assert.Equal(0.5f, again.levels[0].bestTime);
		Assert.Equal(0, again.levels[0].fewestDeaths);
		Assert.Equal(0.25f, again.levels[0].goldDiminishingReturns);
		Assert.Equal(best, again.levels[1].bestTime);
		Assert.Equal(0, again.levels[1].fewestDeaths);
		Assert.Equal(gold + 146 + 498, Gold);
	}
}
