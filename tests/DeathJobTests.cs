using System;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

/// <summary>The jobs of dying and coming back, run from ApplicationRoot on the content of Content and LevelContent.</summary>
public class DeathJobTests : EngineTest
{
	/// <summary>Steps frames until done (at most ten game seconds).</summary>
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
			EngineHost.Step();
		Assert.True(done());
	}

	/// <summary>T with its parts under the (still inactive) level scene, at a place in the world.</summary>
	static T Part<T>(GameObject scene, string name, Vector3 at) where T : Component
	{
		T part = Build.Make<T>(name, scene.transform);
		part.transform.position = at;
		return part;
	}

	/// <summary>A beat pattern asset.</summary>
	static BeatPatternDatabase Pattern(params bool[] beats)
	{
		BeatPatternDatabase pattern = ScriptableObject.CreateInstance<BeatPatternDatabase>();
		pattern.pattern = beats;
		return pattern;
	}

	/// <summary>Runs right, jumps over the spikes and comes down just past them.</summary>
	static void JumpOverSpikes(PlayerController player)
	{
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Until(() => player.transform.position.x > LevelContent.killZoneAt.x - 2.5f);
		Jump();
		Until(() => player.transform.position.x > LevelContent.killZoneAt.x + 1.5f);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Until(() => player.transform.position.y < 0.51f);
	}

	/// <summary>The jump key held for a few frames.</summary>
	static void Jump()
	{
		EngineHost.SetKey(KeyCode.Space, true);
		Content.Frames(3);
		EngineHost.SetKey(KeyCode.Space, false);
	}

	[Fact]
	public void APressOnItsBeatAndAFireballThrownFromTheGamesPoolKillThePlayer()
	{
		Content content = new Content();
		LevelContent level = new LevelContent(content);
		TrapFireball thrower = null;
		TrapPress press = null;
		level.extras = scene =>
		{
			// A press over the start point, up (its danger off) until its first true beat, and a fireball trap over the checkpoint.
			press = Part<TrapPress>(scene, "TrapPress", LevelContent.startAt);
			press.states = new[] { "PressStayAtUp", "PressDown" };
			press.beatPattern = Pattern(false, false, false, true, false, false, false, false);
			Build.Set(press, "beatPatternOffsetStates", new[] { "PressDown", "PressUp" });
			Build.Set(press, "beatPatternOffsets", new[] { 0, 0 });
			KillZone danger = press.GetComponentInChildren<KillZone>(true);
			Build.Set(danger, "root", danger.transform);
			Build.Set(danger, "googleKeyBase", "Press");
			Build.Set(danger, "playerDeathSounds", new[] { AudioClip.Create("Death", 4410, 1, 44100, false) });
			danger.GetComponent<Collider2D>().enabled = false;

			thrower = Part<TrapFireball>(scene, "TrapFireball", LevelContent.checkpointAt + new Vector3(0f, 5f, 0f));
			thrower.states = new[] { "Idle", "Fire" };
			thrower.beatPattern = Pattern(true, false, false, false);
			Build.Set(thrower, "beatPatternOffsetStates", new[] { "Idle", "Fire" });
			Build.Set(thrower, "beatPatternOffsets", new[] { 0, 0 });
		};
		level.Play();

		// The trap throws from the game root's pool, whose balls are solid and explode through the explosion pool.
		GameRoot game = Object.FindObjectOfType<GameRoot>();
		Build.Set(thrower, "poolFireBall", game.poolFireball);
		foreach (Component ball in game.poolFireball.poolHome.GetAll())
		{
			ball.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			Build.Set(ball, "poolExplosion", game.poolFireballExplosion);
			Build.Set(ball, "playerDeathSounds", new[] { AudioClip.Create("Death", 4410, 1, 44100, false) });
		}
		PlayerController player = game.player;
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		int ticks = 0;
		content.global.database.GetFirstAttribute<SignalMetronomeTick>().AddListener(s => ticks++, "test");

		// Standing under the press: the player freezes, dead, on the fourth tick of the music, the press's first true beat.
		Until(() => body.isKinematic);
		Assert.Equal(4, ticks);
		content.Reach<StateGameReset>();
		Assert.Equal("02", hud.livesText.text);
		// The reset puts the press up, whose clip lifts the danger off the start point (the stand-in's clips move no collider).
		press.GetComponentInChildren<KillZone>().GetComponent<Collider2D>().enabled = false;

		// Standing under the fireball trap: a ball thrown on its beat falls on the player and goes back to the pool.
		content.Reach<StateGameRunning>();
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Until(() => player.transform.position.x > LevelContent.checkpointAt.x);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Until(() => game.poolFireball.poolHome.inUse.Count > 0);
		Until(() => body.isKinematic);
		Assert.Empty(game.poolFireball.poolHome.inUse);
		content.Reach<StateGameReset>();
		Assert.Equal("01", hud.livesText.text);
	}

	[Fact]
	public void TheMovingPlatformCarriesThePlayerUpOnItsBeat()
	{
		Content content = new Content();
		LevelContent level = new LevelContent(content);
		level.Play();
		PlayerController player = Object.FindObjectOfType<GameRoot>().player;
		Transform platform = level.platform.transform.Find("Platform");
		int ticks = 0;
		content.global.database.GetFirstAttribute<SignalMetronomeTick>().AddListener(s => ticks++, "test");

		// Over the spikes, then a running jump that comes down onto the platform.
		JumpOverSpikes(player);
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Jump();
		Until(() => player.transform.position.x >= LevelContent.platformAt.x);
		EngineHost.SetKey(KeyCode.RightArrow, false);

		// The platform goes down and comes back up with the player on it, setting off every second true beat of its
		// pattern (true, false): every fourth tick.
		Until(() => platform.position.y < LevelContent.platformAt.y + 0.01f);
		Until(() => platform.position.y > LevelContent.platformAt.y + 0.01f);
		int up = ticks;
		Assert.True(player.transform.position.y < LevelContent.platformTargetAt.y);
		Until(() => platform.position.y > LevelContent.platformTargetAt.y - 0.01f);
		Assert.Equal(LevelContent.platformTargetAt.y + 0.75f, player.transform.position.y, 1);
		Assert.Equal(LevelContent.platformAt.x, player.transform.position.x, 0);
		Until(() => platform.position.y < LevelContent.platformTargetAt.y - 0.01f);
		Assert.Equal(up + 4, ticks);
	}

	[Fact]
	public void DyingCountsAndSavesTheDeathPaysTheCatAtAMilestoneLeavesATombstoneAndCostsALifeUntilTheSaveMeOffer()
	{
		Content content = new Content();
		content.design.deathAwards = new[] { new GameDesign.DeathRewardPair { deathNumber = 2, ps4 = 25 } };
		LevelContent level = new LevelContent(content);
		level.Play();
		PlayerController player = Object.FindObjectOfType<GameRoot>().player;
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		decimal gold = Unibiller.GetCurrencyBalance("Gold");

		// Past the checkpoint into the spikes: a life lost with the countdown from 3 to 2, a tombstone where the
		// player last stood on the ground, no cat on a first death.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		content.Reach<StateGameReset>();
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Assert.Equal("02", hud.livesText.text);
		Assert.Equal("3", hud.textCountDownBefore.text);
		Assert.Equal("2", hud.textCountDownAfter.text);
		Tombstone tombstone = Object.FindObjectOfType<Tombstone>();
		Assert.Same(level.ground, tombstone.transform.parent);
		Assert.Equal(0.5f, tombstone.transform.position.y, 2);
		Assert.InRange(tombstone.transform.position.x, LevelContent.killZoneAt.x - 1.1f, LevelContent.killZoneAt.x - 0.5f);
		Assert.Equal(gold, Unibiller.GetCurrencyBalance("Gold"));

		// Back at the checkpoint after the countdown.
		content.Reach<StateGameRunning>();
		Assert.Equal(LevelContent.checkpointAt.x, player.transform.position.x, 2);

		// The second death is the design's milestone: the cat brings its gold.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		content.Reach<StateGameReset>();
		Assert.Equal("01", hud.livesText.text);
		Assert.Equal("25", hud.textCatGoldSign.text);
		Assert.Equal(gold + 25, Unibiller.GetCurrencyBalance("Gold"));

		// Out of lives away from the start: the save-me offer.
		content.Reach<StateGameRunning>();
		content.Reach<StateGameReset>();
		Assert.Equal("00", hud.livesText.text);
		content.Reach<StateGameRunning>();
		content.Reach<StateGameAskSaveMe>();
		Content.Frames(30);
		Assert.Equal(View.State.SHOWING, Object.FindObjectOfType<ViewGameAskSaveMe>().state);

		// The four deaths were saved: a new run of the program counts them.
		NewRun();
		Content again = new Content();
		again.Home();
		Assert.Equal(4, again.root.session.TotalDeaths);
	}

	[Fact]
	public void ACheckpointGivesLivesBackAndTheFlagButtonPlacesAFlagWhereAllowedUpToTheTierThenOpensTheFlagsStore()
	{
		Content content = new Content();
		LevelContent level = new LevelContent(content);
		level.extras = scene =>
		{
			// A second checkpoint just past the spikes and a zone without flags after it.
			Part<Checkpoint>(scene, "Checkpoint2", LevelContent.killZoneAt + new Vector3(2f, 0f, 0f));
			Part<BoxCollider2D>(scene, "NoFlags", LevelContent.killZoneAt + new Vector3(4f, 0f, 0f)).isTrigger = true;
			scene.transform.Find("NoFlags").gameObject.AddComponent<NoFlagsZone>();
		};
		level.Play();
		PlayerController player = Object.FindObjectOfType<GameRoot>().player;
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		Func<int> flags = () => level.root.GetComponentsInChildren<Checkpoint>().Count(c => c.name == "PlacedCheckpoint");

		// A life lost in the spikes after the first checkpoint comes back at the second.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		content.Reach<StateGameReset>();
		EngineHost.SetKey(KeyCode.RightArrow, false);
		content.Reach<StateGameRunning>();
		Assert.Equal("02", hud.livesText.text);
		JumpOverSpikes(player);
		Content.Frames(30);
		Assert.Equal("03", hud.livesText.text);
		Assert.Equal("02", hud.textFlagsCurrent.text);

		// The place-flag key puts the player's own flag where the player stands.
		Content.Press(KeyCode.F);
		Assert.Equal(1, flags());
		Checkpoint flag = level.root.GetComponentsInChildren<Checkpoint>().First(c => c.name == "PlacedCheckpoint");
		Assert.Equal(player.transform.position, flag.transform.position);

		// None in the zone without flags.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Until(() => player.transform.position.x > LevelContent.killZoneAt.x + 3.8f);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Press(KeyCode.F);
		Assert.Equal(1, flags());
		Assert.IsType<StateGameRunning>(content.State);

		// Out of it, the tier's one flag is used: the flags store opens instead.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Until(() => player.transform.position.x > LevelContent.trapAt.x);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Press(KeyCode.F);
		content.Reach<StateAskBuyFlags>();
		Assert.Equal(1, flags());
	}
}
