using System.Reflection;
using UnityEngine;

/// <summary>
/// One level scene as the engine's asset files would hold it, registered under the level's scene name: ground from
/// x = -10 to 40 (top at y = 0) and, met in this order by a player running right, the start point, a checkpoint,
/// a kill zone (spikes on the ground), a trap on the beat, a moving platform overhead and the goal.
/// </summary>
public class LevelContent
{
	public static readonly Vector3 startAt = new Vector3(2f, 0.5f, 0f);
	public static readonly Vector3 checkpointAt = new Vector3(6f, 0.5f, 0f);
	public static readonly Vector3 killZoneAt = new Vector3(12f, 0.5f, 0f);
	public static readonly Vector3 trapAt = new Vector3(18f, 0.5f, 0f);
	public static readonly Vector3 platformAt = new Vector3(24f, 3f, 0f);
	public static readonly Vector3 platformTargetAt = new Vector3(24f, 6f, 0f);
	public static readonly Vector3 goalAt = new Vector3(30f, 0.5f, 0f);

	public readonly Content content;
	public readonly LevelObject level;
	/// <summary>The pattern that the trap and the platform tick on.</summary>
	public readonly BeatPatternDatabase pattern = ScriptableObject.CreateInstance<BeatPatternDatabase>();

	/// <summary>The parts of the scene last built (set when the program loads the scene).</summary>
	public LevelRoot root;
	public Checkpoint start;
	public Checkpoint checkpoint;
	public KillZone killZone;
	public TrapUpDown trap;
	public PlatformMoving platform;
	public Goal goal;
	public Transform ground;
	/// <summary>Parts that a test adds to the (still inactive) scene before the level's root collects them.</summary>
	public System.Action<GameObject> extras;

	public LevelContent(Content content, int index = 0)
	{
		this.content = content;
		level = content.levels[index];
		pattern.pattern = new[] { true, false };
		EngineHost.RegisterScene(level.sceneName, BuildLevel);

		// What the player wears when a level starts: a default item in each slot of the inventory.
		string[] slots = { "hat", "torso", "hand", "leg", "shoe", "special", "tombstone", "checkpoint" };
		for (int i = 0; i < slots.Length; i++)
		{
			object slot = typeof(SwagInventory).GetField(slots[i], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(content.swag);
			if (slot.GetType().GetField("defaultItem").GetValue(slot) != null)
				continue;
			SwagItemDefault none = ScriptableObject.CreateInstance<SwagItemDefault>();
			none.name = "Default" + (SwagItem.Category)i;
			none.category = (SwagItem.Category)i;
			Build.Set(slot, "defaultItem", none);
			Build.Set(slot, "items", new SwagItem[] { none });
		}
	}

	/// <summary>
	/// The level content with a short level in place of the level's scene: ground from x = -10 to 30, the start point
	/// at <paramref name="start"/>, the goal <paramref name="goalSteps"/> on, and what <paramref name="extras"/> adds.
	/// </summary>
	public static LevelObject Short(Content content, int index, Vector3 start, float goalSteps, System.Action<Transform> extras = null)
	{
		LevelObject level = new LevelContent(content, index).level;
		EngineHost.RegisterScene(level.sceneName, () =>
		{
			GameObject scene = new GameObject(level.sceneName);
			scene.SetActive(false);
			BoxCollider2D ground = Build.Make<BoxCollider2D>("Ground", scene.transform);
			ground.size = new Vector2(40f, 1f);
			ground.transform.position = new Vector3(10f, -0.5f, 0f);
			Build.Make<Checkpoint>(LevelRoot.START_POINT_NAME, scene.transform).transform.position = start;
			Goal goal = Build.Make<Goal>(Goal.NAME, scene.transform);
			goal.transform.position = start + new Vector3(goalSteps, 0f, 0f);
			goal.GetComponent<BoxCollider2D>().size = new Vector2(1f, 20f);
			if (extras != null)
				extras(scene.transform);
			Build.Part(scene, typeof(LevelRoot), 0);
			content.Wire(scene);
			scene.SetActive(true);
		});
		return level;
	}

	void BuildLevel()
	{
		GameObject scene = new GameObject(level.sceneName);
		scene.SetActive(false);

		BoxCollider2D box = Part<BoxCollider2D>(scene, "Ground", new Vector3(15f, -0.5f, 0f));
		box.size = new Vector2(50f, 1f);
		ground = box.transform;

		start = Part<Checkpoint>(scene, LevelRoot.START_POINT_NAME, startAt);
		checkpoint = Part<Checkpoint>(scene, "Checkpoint1", checkpointAt);

		killZone = Part<KillZone>(scene, "Spikes", killZoneAt);
		Build.Set(killZone, "root", killZone.transform);
		Build.Set(killZone, "googleKeyBase", "Spikes");
		Build.Set(killZone, "playerDeathSounds", new[] { AudioClip.Create("Death", 4410, 1, 44100, false) });

		trap = Part<TrapUpDown>(scene, "TrapUpDown", trapAt);
		trap.states = new[] { "Up", "Down" };
		trap.beatPattern = pattern;
		Build.Set(trap, "beatPatternOffsetStates", new[] { "Up", "Down" });
		Build.Set(trap, "beatPatternOffsets", new[] { 0, 0 });

		// The moving part is looked up by its name from the inspector: "Platform".
		GameObject moving = new GameObject("PlatformMoving");
		moving.transform.SetParent(scene.transform, false);
		moving.transform.position = platformAt;
		Rigidbody2D body = Build.Make<Rigidbody2D>("Platform", moving.transform);
		body.isKinematic = true;
		body.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.5f);
		platform = (PlatformMoving)Build.Part(moving, typeof(PlatformMoving), 0);
		platform.beatPattern = pattern;
		platform.transform.Find("Target").position = platformTargetAt;

		goal = Part<Goal>(scene, Goal.NAME, goalAt);
		goal.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);

		if (extras != null)
			extras(scene);
		root = (LevelRoot)Build.Part(scene, typeof(LevelRoot), 0);
		content.Wire(scene);
		scene.SetActive(true);
	}

	/// <summary>T with its parts under the (still inactive) scene, at a place in the world.</summary>
	static T Part<T>(GameObject scene, string name, Vector3 at) where T : Component
	{
		T part = Build.Make<T>(name, scene.transform);
		part.transform.position = at;
		return part;
	}

	/// <summary>Starts the program (unless it runs) and goes, as a player does, from home to level select and taps this level's button.</summary>
	public StateGameRunning Play()
	{
		if (content.root == null)
			content.Home();
		Content.Frames(2);
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonLevelSelect);
		content.Reach<StateLevelSelect>();
		Content.Frames(2);
		foreach (LevelButton button in Object.FindObjectOfType<ViewLevelSelect>().buttonArrayLevels)
			if (button.levelObject == level)
				Content.Tap(button);
		return content.Reach<StateGameRunning>();
	}
}
