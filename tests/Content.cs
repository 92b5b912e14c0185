using System;
using System.Collections.Generic;
using RenvaTra.Applications;
using UnityEngine;

/// <summary>
/// What the game's asset files would hold, registered with the stand-in engine: the four modules, their scenes
/// (SceneSplash, SceneGUI with every menu view and the music, SceneGame) and a GameDesign with a few levels.
/// </summary>
public class Content
{
	public ModuleGlobal global;
	public GameDesign design;
	public SwagInventory swag;
	public readonly List<LevelObject> levels = new List<LevelObject>();
	public StringDatabase strings = ScriptableObject.CreateInstance<StringDatabase>();
	public ApplicationRoot root;
	/// <summary>What a job adds to the game's scene as it is built (before the scene is set up).</summary>
	public Action<GameRoot> gameScene;
	/// <summary>What a job changes on a store button as it is built (before it wakes).</summary>
	public Action<GameObject> storeButton;

	static readonly Type[] menuViews =
	{
		typeof(ViewIntroSequence), typeof(ViewHome), typeof(ViewLevelSelect), typeof(ViewGameFinished), typeof(ViewInfoMessage),
		typeof(ViewPointer), typeof(ViewPermanentForeground), typeof(ViewWallpaper), typeof(ViewSwagStore), typeof(ViewTweeting),
		typeof(ViewWaitingForTwitter), typeof(ViewAskBuyGold), typeof(ViewAskBuyLives), typeof(ViewAskBuyFlags),
		typeof(ViewOverlayOverGame), typeof(ViewOverlayRecording), typeof(ViewGameRunning), typeof(ViewGamePause),
		typeof(ViewGameResult), typeof(ViewGameAskSaveMe)
	};

	public Content(int levelCount = 3)
	{
		SettingsFetcher.SETTINGS_JSON_URL = "http://127.0.0.1:9/settings.json";
		Catalogue();
		design = ScriptableObject.CreateInstance<GameDesign>();
		design.baseLives = 3;
		design.flagsForTier = new[] { 1, 2, 3 };
		design.stringDatabase = strings;
		for (int i = 0; i < levelCount; i++)
		{
			LevelObject level = ScriptableObject.CreateInstance<LevelObject>();
			level.name = level.sceneName = "Level" + (i + 1);
			levels.Add(level);
			design.levels.Add(new GameDesign.LevelOrderObject { level = level, dialogueKey = "dialogue" + i });
		}
		swag = ScriptableObject.CreateInstance<SwagInventory>();
		Module<ModuleSplash>("ModuleSplash", "SceneSplash", () => Manager("SceneSplash", typeof(ViewSplash)));
		global = Module<ModuleGlobal>("ModuleGlobal", null, null);
		global.database.attributes.Add(ScriptableObject.CreateInstance<SignalMetronomeTick>());
		global.database.attributes.Add(design);
		global.database.attributes.Add(swag);
		global.database.attributes.AddRange(levels);
		Module<ModuleGUI>("ModuleGUI", "SceneGUI", BuildGUI);
		Module<ModuleGame>("ModuleGame", "SceneGame", BuildGame);
	}

	/// <summary>The billing catalogue that the game's inventory file would hold: its products and the gold packs' amounts.</summary>
	public static void Catalogue()
	{
		Dictionary<string, decimal> packs = new Dictionary<string, decimal>
		{
			{ UnibillUtility.GOLD_SMALL, 10000m }, { UnibillUtility.GOLD_MEDIUM, 50000m }, { UnibillUtility.GOLD_LARGE, 100000m }
		};
		Unibiller.HostFillCatalogue(UnibillUtility.CURRENCY_GOLD, packs, UnibillUtility.INCREASE_LIVES_TIER_1, UnibillUtility.INCREASE_LIVES_TIER_2,
			UnibillUtility.INCREASE_LIVES_TIER_3, UnibillUtility.INCREASE_LIVES_TIER_4, UnibillUtility.INCREASE_LIVES_TIER_5, UnibillUtility.INCREASE_FLAGS_TIER_1);
	}

	T Module<T>(string path, string scene, Action builder) where T : ApplicationModule
	{
		T module = ScriptableObject.CreateInstance<T>();
		module.name = path;
		if (scene != null)
		{
			module.scenesToLoad = new[] { scene };
			EngineHost.RegisterScene(scene, builder);
		}
		EngineHost.RegisterResource(path, module);
		return module;
	}

	ViewManager Manager(string name, params Type[] views)
	{
		GameObject go = new GameObject(name);
		foreach (Type view in views)
			Build.Part(new GameObject(view.Name), view, 0).transform.SetParent(go.transform, false);
		ViewManager manager = go.AddComponent<ViewManager>();
		Wire(go);
		return manager;
	}

	/// <summary>Fills the inspector fields that hold the content's assets, on every component under the object.</summary>
	public void Wire(GameObject go)
	{
		object[] assets = { design, strings, swag, global.database.GetFirstAttribute<SignalMetronomeTick>(), ScriptableObject.CreateInstance<EveryplaySettings>() };
		foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					foreach (object asset in assets)
						if (f.FieldType.IsInstanceOfType(asset) && f.FieldType != typeof(object) && f.GetValue(b) == null)
							f.SetValue(b, asset);
	}

	void BuildGame()
	{
		GameRoot game = Build.Make<GameRoot>("SceneGame");
		game.GetComponentInChildren<PlayerController>(true).gameObject.AddComponent<BoxCollider2D>();
		game.poolTombstone = Pool<PoolTombstone, Tombstone>();
		game.poolFireball = Pool<PoolFireball, Fireball>();
		game.poolFireballLarge = Pool<PoolFireballLarge, FireballLarge>();
		game.poolFireballExplosion = Pool<PoolFireballExplosion, FireballExplosion>();
		Wire(game.gameObject);
		if (gameScene != null)
			gameScene(game);
	}

	/// <summary>A pool whose prefab lives under an inactive holder, as an asset outside the scene would.</summary>
	static TPool Pool<TPool, T>() where TPool : RenvaTra.ProgrammableResource.PRPool<T> where T : Component
	{
		GameObject assets = new GameObject("Prefabs");
		assets.SetActive(false);
		TPool pool = ScriptableObject.CreateInstance<TPool>();
		pool.prefab = Build.Make<T>(typeof(T).Name, assets.transform);
		pool.size = 2;
		return pool;
	}

	void BuildGUI()
	{
		ViewManager manager = Manager("SceneGUI", menuViews);
		BeatSequence intro = manager.GetComponentInChildren<BeatSequence>(true);
		intro.moveTransform = new GameObject("Move").transform;
		intro.elements.Add(new BeatSequence.BeatSequenceElement(new GameObject("A").transform, 9, 9));
		intro.elements.Add(new BeatSequence.BeatSequenceElement(new GameObject("B").transform, 9, 36));

		LevelButtons(manager.GetComponentInChildren<ViewLevelSelect>(true));
		for (int i = 0; i < levels.Count; i++)
			Build.Make<LevelPainting>("Painting" + (i + 1).ToString("00"), manager.GetComponentInChildren<ViewGameResult>(true).transform);

		MusicPlayer music = Build.Make<MusicPlayer>("MainMusic", manager.transform);
		music.gameObject.tag = MusicPlayer.TAG;
		Build.Make<AudioSource>(MusicPlayer.TAG, music.transform);
		music.stems = new MusicStem[17];
		for (int i = 0; i < music.stems.Length; i++)
		{
			music.stems[i] = Build.Make<MusicStem>("Stem" + i, music.transform);
			Build.Set(music.stems[i], "fadeCurve", AnimationCurve.Linear(0, 0, 1, 1));
			music.stems[i].GetComponent<AudioSource>().volume = 0f; // a stem is silent until a state requests it
		}
		Build.Set(music, "menuMusic", AudioClip.Create("Menu", 44100 * 60, 1, 44100, false));
		Build.Set(music, "startMusic", AudioClip.Create("Start", 44100 * 60, 1, 44100, false));
		Build.Set(music, "randomMusic", new[] { AudioClip.Create("Game1", 44100 * 60, 1, 44100, false), AudioClip.Create("Game2", 44100 * 60, 1, 44100, false) });
		Build.Make<SettingsFetcher>("SettingsFetcher", manager.transform).timeoutDuration = 10f;
		Build.Make<AchievementManager>("AchievementManager", manager.transform);
		Build.Make<HelloEveryplay>("HelloEveryplay", manager.transform).gameObject.tag = HelloEveryplay.TAG;
		Wire(manager.gameObject);
	}

	/// <summary>A level button with its painting for each level (the view wants as many as levels), numbers at full alpha when unlocked.</summary>
	void LevelButtons(ViewLevelSelect view)
	{
		for (int i = 0; i < levels.Count; i++)
		{
			GameObject go = new GameObject("LevelButton" + (i + 1).ToString("00"));
			go.transform.SetParent(view.transform, false);
			Build.Make<LevelPainting>("Painting" + (i + 1).ToString("00"), go.transform);
			Build.Part(go, typeof(LevelButton), 0);
			Build.Set(go.GetComponent<LevelButton>(), "numberUnlockedAlpha", 1f);
			Build.Set(go.GetComponent<LevelButton>(), "numberlockedAlpha", 0.3f);
		}
		view.Validate();
	}

	/// <summary>The store's strip as its scene holds it: a button for each given item (else each item of the inventory) that is not a default, 4 apart.</summary>
	public ViewSwagStore StoreButtons(ViewSwagStore view, params SwagItem[] items)
	{
		float x = 0f;
		foreach (SwagItem item in items.Length > 0 ? items : swag.GetAllItems())
		{
			if (item is SwagItemDefault)
				continue;
			GameObject go = new GameObject(item.name);
			go.SetActive(false);
			go.AddComponent<SwagItemStoreLink>().item = item;
			Build.Set(Build.Part(go, typeof(SwagStoreItemButton), 0), "link", go.GetComponent<SwagItemStoreLink>());
			go.GetComponent<SwagButtonListener>().listenTo = item;
			Wire(go);
			if (storeButton != null)
				storeButton(go);
			go.SetActive(true);
			go.transform.SetParent(view.transform.Find("ItemStrip"), false);
			go.transform.localPosition = new Vector3(x, 3f, 0f);
			x += 4f;
		}
		view.Validate();
		return view;
	}

	/// <summary>Starts the program as the example does: a GameObject with ApplicationRoot.</summary>
	public ApplicationRoot Start()
	{
		root = new GameObject("ApplicationRoot").AddComponent<ApplicationRoot>();
		return root;
	}

	/// <summary>Starts the program and skips the intro with a key, as a player would: the program is then home.</summary>
	public StateHome Home()
	{
		Start();
		Reach<StateIntroSequence>();
		Press(KeyCode.Space);
		return Reach<StateHome>();
	}

	/// <summary>A key pressed for one frame and released.</summary>
	public static void Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		Frames(1);
		EngineHost.SetKey(key, false);
		Frames(1);
	}

	/// <summary>A click with the mouse on the object, through the camera of the view that shows it.</summary>
	public static void Tap(Component target)
	{
		Vector3 screen = target.GetComponentInParent<Camera>().WorldToScreenPoint(target.transform.position);
		EngineHost.SetMouse(screen, true);
		Frames(1);
		EngineHost.SetMouse(screen, false);
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Step();
	}

	/// <summary>Steps frames until the machine is in a state of type T (at most ten game seconds).</summary>
	public T Reach<T>(int frames = 600) where T : class
	{
		for (int i = 0; i < frames && !(State is T); i++)
			EngineHost.Step();
		Assert(State is T, "expected " + typeof(T).Name + ", in " + (State == null ? "nothing" : State.GetType().Name));
		return State as T;
	}

	public object State
	{
		get
		{
			object machine = typeof(ApplicationRoot).GetField("machine", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(root);
			return machine == null ? null : ((RenvaTra.InCommon.StateMachines.StateMachine)machine).currentState;
		}
	}

	static void Assert(bool condition, string message)
	{
		if (!condition)
			throw new Xunit.Sdk.XunitException(message);
	}
}
