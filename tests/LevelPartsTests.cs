/*
 * Exercises the level's gameplay parts one at a time, on scenes built in code: a ground box, a
 * player set up the way the game states set it up, and the part under test. A Clock object named
 * ApplicationRoot steps the shared session time every frame, and also a metronome once one is
 * given to it, because the player and the traps read that time. Parts that need inspector fields
 * are built inactive and filled before they wake. Each test holds keys through EngineHost, steps
 * frames with Frames, Until or Peak, and checks positions, callbacks and active states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The level parts as a player meets them: no second jump in the air, kill zones, locked checkpoints, a pause in
/// the goal, tombstones, the camera, traps on the beat and springs, on the stand-in engine's physics.
/// </summary>
public class LevelPartsTests : EngineTest
{
	/// <summary>Steps the session clock and the metronome each frame, as ApplicationRoot does.</summary>
	public class Clock : MonoBehaviour
	{
		/// <summary>
		/// Handed to every player in Activate, so the player's timing runs on this clock.
		/// </summary>
		public SheTimeProvider time = new SheTimeProvider();
		/// <summary>
		/// Null until a test assigns one; only then is it stepped.
		/// </summary>
		public Metronome metronome;

		void Update()
		{
			time.Update(Time.deltaTime);
			if (metronome != null)
				metronome.Update();
		}
	}

	/// <summary>
	/// One input object shared by every player this test class builds.
	/// </summary>
	readonly SWMDInput input = new SWMDInput();
	readonly Clock clock;

	public LevelPartsTests()
	{
		// Created in the constructor so that every test has the clock stepping from its first
		// frame.
		clock = new GameObject("ApplicationRoot").AddComponent<Clock>();
	}

	/// <summary>A solid floor from left to right whose top is at y = top.</summary>
	static Transform Ground(float left, float right, float top)
	{
		// The box is one unit tall and centred half a unit below top, so its upper face lies at
		// top; Ground(-10, 100, 0) gives a box 110 wide centred at (45, -0.5).
		BoxCollider2D box = new GameObject("Ground").AddComponent<BoxCollider2D>();
		box.size = new Vector2(right - left, 1f);
		box.transform.position = new Vector3((left + right) * 0.5f, top - 0.5f, 0f);
		return box.transform;
	}

	/// <summary>T with its parts, its inspector fields filled by <paramref name="setup"/> before it wakes.</summary>
	static T Wake<T>(string name, Vector3 at, Action<T> setup) where T : Component
	{
		// The holder starts inactive so the part does not wake (Awake, OnEnable) until setup has
		// filled its fields; activating the holder then wakes it with those fields in place.
		GameObject holder = new GameObject(name + "Scene");
		holder.SetActive(false);
		T part = Build.Make<T>(name, holder.transform);
		part.transform.position = at;
		setup(part);
		holder.SetActive(true);
		return part;
	}

	static KillZone Spikes(Vector3 at, float width)
	{
		// The zone's collider is width wide and one unit tall, centred on at; its other fields are
		// set by name before it wakes.
		KillZone zone = Wake<KillZone>("Spikes", at, z =>
		{
			z.GetComponent<BoxCollider2D>().size = new Vector2(width, 1f);
			Build.Set(z, "root", z.transform);
			Build.Set(z, "googleKeyBase", "Spikes");
			// 4410 samples at 44100 Hz is a tenth of a second of mono sound.
			Build.Set(z, "playerDeathSounds", new[] { AudioClip.Create("Death", 4410, 1, 44100, false) });
		});
		return zone;
	}

	/// <summary>The player set up as StateGameStartup and StateGameRunning set it up.</summary>
	PlayerController Player(Vector3 at, Checkpoint start = null)
	{
		// A 2D box collider is added so the player can touch the ground and the trigger zones in
		// the physics.
		PlayerController player = Build.Make<PlayerController>("Player");
		player.gameObject.AddComponent<BoxCollider2D>();
		player.transform.position = at;
		// start may be null when a test has no checkpoint.
		player.Setup(start, null, input);
		player.ResetPlayer(false);
		player.ActivatePhysics();
		player.Activate(clock.time);
		return player;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Step();
	}

	static void Until(Func<bool> done, int maxFrames = 300)
	{
		// Stops early once done holds; the final assertion fails the test if it never held within
		// maxFrames.
		for (int i = 0; i < maxFrames && !done(); i++)
			EngineHost.Step();
		Assert.True(done());
	}

	static float Peak(PlayerController player, int frames)
	{
		// Starts from the current height, so the result is never below it.
		float peak = player.transform.position.y;
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Step();
			peak = Mathf.Max(peak, player.transform.position.y);
		}
		return peak;
	}

	[Fact]
	public void ASecondJumpPressInTheAirDoesNotJumpAgain()
	{
		Ground(-10f, 100f, 0f);
		PlayerController player = Player(new Vector3(0f, 0.5f, 0f));
		// Five frames let the player settle on the ground before the jump.
		Frames(5);

		// Jump, then press again in the air: one jump's height (jumpSpeed² / 2g), no more.
		EngineHost.SetKey(KeyCode.Space, true);
		Frames(20);
		EngineHost.SetKey(KeyCode.Space, false);
		Frames(3);
		// Space is pressed again three frames after release, while the player is still in the air,
		// and stays held through the whole measurement.
		EngineHost.SetKey(KeyCode.Space, true);
		// Peak minus the start height of 0.5 must be a single jump's height, 6.5 to 7.5 units.
		Assert.InRange(Peak(player, 150) - 0.5f, 6.5f, 7.5f);
		// Back at 0.5, to two decimals: the player has landed again on the ground's top.
		Assert.Equal(0.5f, player.transform.position.y, 2);
	}

	[Fact]
	public void AKillZoneEndsInOnDeathAfterTheDeathAnimation()
	{
		// There is no ground, so the player falls from the origin onto spikes whose top lies at y
		// = -4.5.
		Spikes(new Vector3(0f, -5f, 0f), 1f);
		PlayerController player = Player(Vector3.zero);
		int deaths = 0;
		player.onDeath = () => deaths++;

		Until(() => player.transform.position.y < -4f);
		// Once the player is below -4 it is held still for the death animation: 30 frames later it
		// has not moved and onDeath has not run.
		float y = player.transform.position.y;
		Frames(30);
		Assert.Equal(y, player.transform.position.y);
		Assert.Equal(0, deaths);

		Frames(60);
		// onDeath fires once in the next 60 frames and not again in the 60 after that.
		Assert.Equal(1, deaths);
		Frames(60);
		Assert.Equal(1, deaths);
	}

	[Fact]
	public void ACheckpointIsSwitchedOffUntilItsFlagTierIsOwnedAndIsNotReachedWhileOff()
	{
		Ground(-10f, 100f, 0f);
		Checkpoint start = Wake<Checkpoint>(LevelRoot.START_POINT_NAME, new Vector3(0f, 0.5f, 0f), c => { });
		// requiresFlagTier = 1 is set before the checkpoint wakes, and that keeps it switched off
		// from the start.
		Checkpoint locked = Wake<Checkpoint>("Checkpoint1", new Vector3(4f, 0.5f, 0f), c => c.requiresFlagTier = 1);
		PlayerController player = Player(Vector3.zero, start);
		List<int> given = new List<int>();
		player.onCheckpoint = given.Add;

		EngineHost.SetKey(KeyCode.RightArrow, true);
		// The player runs past the switched-off checkpoint at x = 4 to beyond x = 5; no checkpoint
		// is reported and start stays current.
		Until(() => player.transform.position.x > 5f);
		Assert.False(locked.gameObject.activeSelf);
		Assert.Empty(given);
		Assert.True(player.IsCurrentCheckpoint(start));

		// Owning one purchase of the first flag-tier increase meets the tier, but the checkpoint
		// switches back on only when UpdateState is called.
		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_FLAGS_TIER_1, 1);
		locked.UpdateState();
		Assert.True(locked.gameObject.activeSelf);
	}

	[Fact]
	public void APausedPlayerStaysStillInTheGoalUntilResumedThenRunsOnOut()
	{
		Ground(-10f, 100f, 0f);
		Goal goal = Build.Make<Goal>("GoalZone");
		goal.transform.position = new Vector3(5f, 0.5f, 0f);
		PlayerController player = Player(new Vector3(0f, 0.5f, 0f));
		List<string> log = new List<string>();
		player.onGoalEnter = () => log.Add("enter");
		player.onGoalExit = () => log.Add("exit");

		EngineHost.SetKey(KeyCode.RightArrow, true);
		// Runs until the goal at x = 5 reports entry, then lets go of the arrow key.
		Until(() => log.Count > 0);
		EngineHost.SetKey(KeyCode.RightArrow, false);

		// Paused as the pause menu and the stores pause it: still, and still inside.
		player.Pause();
		float x = player.transform.position.x;
		// Sixty paused frames leave the position unchanged and report no exit.
		Frames(60);
		Assert.Equal(x, player.transform.position.x);
		Assert.Equal(new[] { "enter" }, log);

		player.Resume();
		// The arrow key is up by now, yet after Resume the player still leaves the goal within 120
		// frames and passes x = 6.
		Until(() => log.Count > 1, 120);
		Assert.Equal(new[] { "enter", "exit" }, log);
		Assert.True(player.transform.position.x > 6f);
	}

	[Fact]
	public void ATombstoneStandsWhereThePlayerLastStoodAndGoesBackToItsPool()
	{
		Transform ledge = Ground(-10f, 3f, 0f);
		// The ledge ends at x = 3 and the spikes below cover x = 0 to 20, so running right drops
		// the player onto them.
		Spikes(new Vector3(10f, -5f, 0f), 20f);
		Tombstone prefab = Build.Make<Tombstone>("Tombstone");
		prefab.gameObject.SetActive(false);
		PoolTombstone pool = ScriptableObject.CreateInstance<PoolTombstone>();
		pool.name = "PoolTombstone";
		pool.prefab = prefab;
		// Two tombstones: the one that gets placed and one spare, and both are counted when
		// returned.
		pool.size = 2;
		pool.CreatePool(new GameObject("SceneGame").transform);
		PlayerController player = Player(new Vector3(0f, 0.5f, 0f));

		// As StateGameStartup's Lose places it.
		Tombstone placed = null;
		player.onDeath = () =>
		{
			placed = pool.Fetch();
			// Given the last grounded position and the transform stood on, so the tombstone goes
			// on the ledge rather than where the player died.
			placed.Place(player.transform.position, player.lastGroundedPos, player.lastGroundedTransform, pool);
		};
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Until(() => placed != null);

		Assert.True(placed.gameObject.activeInHierarchy);
		// Parented to the ledge, at its top (0.5 to two decimals) and near its right end at x = 3.
		Assert.Same(ledge, placed.transform.parent);
		Assert.Equal(0.5f, placed.transform.position.y, 2);
		Assert.InRange(placed.transform.position.x, 2.5f, 3.6f);

		// As StateGameTeardown returns them.
		pool.ReturnAllToPool();
		Assert.False(placed.gameObject.activeSelf);
		Assert.Same(pool.poolHome.transform, placed.transform.parent);
		// Both pooled tombstones, the placed one included, are back in the pool home.
		Assert.Equal(2, pool.poolHome.pool.Count);
	}

	[Fact]
	public void TheCameraFollowsThePlayerButNeverGoesLeftOfMinX()
	{
		Ground(-10f, 100f, 0f);
		PlayerController player = Player(new Vector3(0f, 0.5f, 0f));
		FollowCamera camera = Build.Make<FollowCamera>("FollowCamera");
		// minX starts at the camera target's starting x, so the camera cannot scroll left of the
		// start.
		camera.minX = player.cameraTarget.position.x;
		camera.AddTarget(player.cameraTarget);

		EngineHost.SetKey(KeyCode.RightArrow, true);
		Frames(60);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Frames(1);
		float far = camera.transform.position.x;
		// Sixty frames of running take the target to between x = 7 and 9, and the camera sits on
		// it.
		Assert.InRange(far, 7f, 9f);
		Assert.Equal(player.cameraTarget.position.x, far, 2);

		// Thrown back: the camera does not scroll back.
		player.transform.position = new Vector3(2f, 0.5f, 0f);
		Frames(5);
		// Five frames after the player is moved back to x = 2, the camera is exactly where it was.
		Assert.Equal(far, camera.transform.position.x);

		// Respawned at the start as StateGameReset does it: minX follows the player back.
		player.transform.position = new Vector3(0f, 0.5f, 0f);
		// Lowering minX to the respawned target lets the camera return to x = 0 within one frame.
		camera.minX = player.cameraTarget.position.x;
		Frames(1);
		Assert.Equal(0f, camera.transform.position.x, 2);
	}

	[Fact]
	public void ATrapSwitchesOnTheTrueBeatsOfItsPatternAsTheMetronomeTicks()
	{
		SignalMetronomeTick signal = ScriptableObject.CreateInstance<SignalMetronomeTick>();
		BeatPatternDatabase pattern = ScriptableObject.CreateInstance<BeatPatternDatabase>();
		// Four beats per cycle; true marks the beats on which the trap switches.
		pattern.pattern = new[] { true, false, true, true };
		TrapUpDown trap = Wake<TrapUpDown>("TrapUpDown", new Vector3(5f, 0f, 0f), t =>
		{
			t.states = new[] { "Up", "Down" };
			t.beatPattern = pattern;
			// Offset 0 for both states, so the pattern runs unshifted.
			Build.Set(t, "beatPatternOffsetStates", new[] { "Up", "Down" });
			Build.Set(t, "beatPatternOffsets", new[] { 0, 0 });
		});
		List<string> seen = new List<string>();
		// Both listeners are in the game-session group; the second records the trap's animator
		// state on each tick.
		signal.AddListener(trap.OnTick, Metronome.GROUP_GAME_SESSION);
		signal.AddListener(s => seen.Add(trap.animator.GetCurrentAnimatorStateInfo(0).IsName("Down") ? "Down" : "Up"), Metronome.GROUP_GAME_SESSION);
		Frames(1);

		// The level's director switches on the traps near the player, as the reset and running states do.
		TickReceiverAnimatorDirector director = trap.transform.parent.gameObject.AddComponent<TickReceiverAnimatorDirector>();
		// The director is added to the holder the trap was woken in and given a bare player
		// transform at the origin, five units from the trap.
		director.Setup(new GameObject("Player").transform);
		director.Tick();

		AudioSource music = new GameObject("MainMusic").AddComponent<AudioSource>();
		// Sixty seconds of mono music at 44100 Hz, far longer than the test runs; the metronome
		// takes its beat from this playing source.
		music.clip = AudioClip.Create("Music", 44100 * 60, 1, 44100, false);
		music.Play();
		clock.metronome = new Metronome(Metronome.BPM, music, signal);
		clock.metronome.StartOrResume();

		Until(() => seen.Count >= 5);
		// Only the first five recorded states are checked; later ticks may have added more.
		Assert.Equal(new[] { "Down", "Down", "Up", "Down", "Up" }, seen.GetRange(0, 5));
	}

	[Fact]
	public void ASpringLaunchesThePlayerWithItsForce()
	{
		Ground(-10f, 100f, 0f);
		TrapSpring spring = Wake<TrapSpring>("TrapSpring", new Vector3(3f, 0.5f, 0f), s =>
		{
			// A trigger collider, so the player passes into the spring instead of hitting it.
			s.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			s.states = new[] { "Idle" };
			s.beatPattern = ScriptableObject.CreateInstance<BeatPatternDatabase>();
			// The pattern has a single beat, false, and no metronome runs in this test, so only
			// contact can fire the spring.
			s.beatPattern.pattern = new[] { false };
			Build.Set(s, "trigger", "Bounce");
			// With force 15 the expected rise is 10.5 to 11.6 units, well above a jump's 6.5 to
			// 7.5.
			Build.Set(s, "force", 15f);
		});
		PlayerController player = Player(new Vector3(0f, 0.5f, 0f));

		EngineHost.SetKey(KeyCode.RightArrow, true);
		// Rising above 0.6 within 120 frames shows that the spring at x = 3 has launched the
		// player.
		Until(() => player.transform.position.y > 0.6f, 120);
		EngineHost.SetKey(KeyCode.RightArrow, false);

		// force² / 2g above the ground: far above a jump.
		Assert.InRange(Peak(player, 150) - 0.5f, 10.5f, 11.6f);
	}
}
