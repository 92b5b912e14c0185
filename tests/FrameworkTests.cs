/*
 * Each test builds engine objects, registers resources or scenes with EngineHost, advances frames
 * with EngineHost.Step and checks what the framework produced. CountingModule counts its Setup
 * calls, and RegisterModule pairs it with one scene whose builder increments scenesBuilt and adds
 * a PlainRoot, so a test can tell how often a module was set up and a scene built. LoadingState
 * asks for that module in its PreloadRoutine and writes to a shared log what Begin saw, or that
 * OnLoadError ran. MachineDriver moves the machine's Update into the frame loop, so the machine
 * runs only during Step.
 */
using System.Collections;
using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.ProgrammableValidation;
using UnityEngine;
using Xunit;

/// <summary>The framework rules that every job rests on: preloading through the load state, load errors, paths, animator checks, chains.</summary>
public class FrameworkTests : EngineTest
{
	/// <summary>
	/// Counting Setup calls lets a test prove that a second load of the same module did not set it
	/// up again.
	/// </summary>
	public class CountingModule : ApplicationModule
	{
		public int setups;
		public override void Setup() { setups++; }
	}

	/// <summary>
	/// A scene root with nothing to validate or dispose; the registered scene builder adds one, so
	/// counting them counts built scenes.
	/// </summary>
	public class PlainRoot : SceneRoot
	{
		protected override void OnValidateSceneRoot(OperationResultHandler resultHandler) { }
		protected override void OnDisposeSceneRoot() { }
	}

	class LoadingState : ApplicationState
	{
		public CountingModule module;
		public List<string> log;
		/// <summary>
		/// Resource path given to LoadOrGetModule; a test sets it to a name that was never
		/// registered, to reach OnLoadError.
		/// </summary>
		public string path = "TestModule";
		public override IEnumerable PreloadRoutine()
		{
			// The callback stores the loaded module so that Begin, which runs after preloading,
			// can report its setup count.
			yield return LoadOrGetModule<CountingModule>(path, m => module = m);
		}
		/// <summary>
		/// Logs "none" when no module arrived, otherwise its count, so "begin with 1 setup" means
		/// exactly one Setup call.
		/// </summary>
		public override void Begin() { log.Add("begin with " + (module == null ? "none" : module.setups + " setup")); }
		protected override void OnLoadError(OperationResultMessage pMessage) { log.Add("error"); }
	}

	/// <summary>Updates a machine from the frame loop, as the start does, so that an exception is logged as the engine logs it.</summary>
	public class MachineDriver : MonoBehaviour
	{
		public StateMachine machine;
		void Update() { machine.Update(); }
	}

	/// <summary>
	/// Raised by the scene builder from RegisterModule; stays at 1 when a second load reuses the
	/// module.
	/// </summary>
	int scenesBuilt;

	/// <summary>
	/// Registers the module under "TestModule", the default path of LoadingState, and a builder for
	/// its only scene "SceneTest" that runs each time that scene is built.
	/// </summary>
	CountingModule RegisterModule()
	{
		CountingModule module = ScriptableObject.CreateInstance<CountingModule>();
		module.scenesToLoad = new[] { "SceneTest" };
		EngineHost.RegisterResource("TestModule", module);
		EngineHost.RegisterScene("SceneTest", () => { scenesBuilt++; new GameObject("SceneTest").AddComponent<PlainRoot>(); });
		return module;
	}

	[Fact]
	public void StatesPreloadTheirModulesThroughTheLoadStateOnce()
	{
		CountingModule module = RegisterModule();
		List<string> log = new List<string>();
		ApplicationStateMachine machine = new ApplicationStateMachine();

		machine.ChangeState(new LoadingState { log = log });
		Assert.IsType<ApplicationLoadState>(machine.currentState);
		// Steps until Begin or OnLoadError has written to the log, at most ten frames, so a load
		// that never ends fails the assert below instead of hanging.
		for (int i = 0; i < 10 && log.Count == 0; i++) { EngineHost.Step(); machine.Update(); }
		Assert.Equal(new[] { "begin with 1 setup" }, log);
		// Exactly one PlainRoot shows the scene was built once.
		Assert.Single(Object.FindObjectsOfType<PlainRoot>());

		// Loaded before: served at once, scenes not built again.
		machine.ChangeState(new LoadingState { log = log });
		// currentState is LoadingState right after the call, so no ApplicationLoadState came
		// between, and log[1] shows Begin already ran during ChangeState.
		Assert.IsType<LoadingState>(machine.currentState);
		Assert.Equal(1, scenesBuilt);
		Assert.Equal("begin with 1 setup", log[1]);
	}

	[Fact]
	public void AMissingResourceReachesTheStatesLoadError()
	{
		List<string> log = new List<string>();
		ApplicationStateMachine machine = new ApplicationStateMachine();
		// Nothing is registered under "Nowhere", so the preload fails.
		machine.ChangeState(new LoadingState { log = log, path = "Nowhere" });
		// From here the machine is updated only by the driver during each Step, never by the test
		// itself.
		new GameObject("Driver").AddComponent<MachineDriver>().machine = machine;
		for (int i = 0; i < 5; i++) { EngineHost.Step(); }
		Assert.Contains("error", log);
	}

	public class Finder : PVMonoBehaviour
	{
		/// <summary>
		/// A null path calls the overload without a path, which the last assert shows gives the
		/// component itself.
		/// </summary>
		public T Find<T>(string path) where T : class { return path == null ? GetElement<T>() : GetElement<T>(path); }
	}

	[Fact]
	public void GetElementFindsByPathAndAtAnyDepth()
	{
		GameObject root = new GameObject("Root");
		Transform a = new GameObject("A").transform;
		a.SetParent(root.transform);
		GameObject deep = new GameObject("Deep");
		deep.transform.SetParent(a);
		deep.AddComponent<BoxCollider2D>();
		Finder finder = root.AddComponent<Finder>();

		Assert.Same(deep.transform, finder.Find<Transform>("A/Deep"));
		// With "*" Deep is found below any child; a name that matches nothing gives null rather
		// than throwing.
		Assert.NotNull(finder.Find<BoxCollider2D>("*/Deep"));
		Assert.Null(finder.Find<BoxCollider2D>("*/Missing"));
		Assert.Same(finder, finder.Find<Finder>(null));
	}

	[Fact]
	public void ValidationLooksTheAnimatorsStateAndFloatUpInItsController()
	{
		TrapSpikeball ball = Build.Make<TrapSpikeball>("Spikeball");
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		controller.states.Add(new RuntimeAnimatorController.State { name = "RotateCW" });
		controller.parameters.Add(new AnimatorControllerParameter { name = "Speed" });
		// The controller has RotateCW but not RotateCCW, and a parameter Speed whose type is not
		// yet Float, so validation reports both in that order.
		ball.GetComponent<Animator>().runtimeAnimatorController = controller;
		List<string> failures = new List<string>();
		ball.Validate(m => failures.Add(m.message));
		Assert.Equal(new[] { "Spikeball has no state RotateCCW on layer 0", "Spikeball has no float Speed" }, failures);

		controller.states.Add(new RuntimeAnimatorController.State { name = "RotateCCW" });
		// With RotateCCW added and Speed made a Float, nothing is left to report.
		controller.parameters[0].type = AnimatorControllerParameterType.Float;
		failures.Clear();
		ball.Validate(m => failures.Add(m.message));
		Assert.Empty(failures);
	}

	[Fact]
	public void AChainRunsItsActionsAndDelaysInOrder()
	{
		List<string> log = new List<string>();
		ChainReaction chain = new ChainReaction();
		chain.AddAction(() => log.Add("first"));
		chain.AddDelay(0.1f);
		// This action clears the chain while it runs, so the action after it never runs and Count
		// ends at 0.
		chain.AddAction(() => { log.Add("second"); chain.Clear(); });
		chain.AddAction(() => log.Add("never"));

		// The first Update runs the first action and then waits on the delay, so "second" is not
		// logged yet.
		chain.Update();
		Assert.Equal(new[] { "first" }, log);
		// Twelve stepped updates are enough for the 0.1 second delay to pass, after which the
		// second action runs.
		for (int i = 0; i < 12; i++) { EngineHost.Step(); chain.Update(); }
		Assert.Equal(new[] { "first", "second" }, log);
		Assert.Equal(0, chain.Count);
	}

	[Fact]
	public void ACrossfadeAfterTheMainSourceWasReturnedLeavesASourceHandedOnSinceAlone()
	{
		RenvaTra.Audio.Audio.Channel music = new RenvaTra.Audio.Audio.Channel("Music", false);
		// 44100 * 10 samples at 44100 Hz make each clip ten seconds long, so no clip ends on its
		// own during the test.
		AudioClip jingle = AudioClip.Create("Jingle", 44100 * 10, 2, 44100, false);
		// The main source and another one play, then both fade out and go back to the pool.
		music.Play(AudioClip.Create("Menu", 44100 * 10, 2, 44100, false));
		music.Play(jingle);
		music.FadeOutAndReturnActive(0f);
		// One Step after a zero fade time lets both sources reach the pool before the crossfade
		// starts.
		EngineHost.Step();

		music.Crossfade(AudioClip.Create("Game", 44100 * 10, 2, 44100, false), 1f, 1f);
		// Played alone after the crossfade began, the jingle gets a source from the pool, kept as
		// other.
		AudioSource other = music.Play(jingle);
		for (int i = 0; i < 90; i++) { EngineHost.Step(); }
		// After 90 steps of the crossfade that source still holds the jingle and plays, so the
		// crossfade neither stopped nor reused it.
		Assert.Same(jingle, other.clip);
		Assert.True(other.isPlaying);
	}
}
