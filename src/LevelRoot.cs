using System.Collections.Generic;
using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.InCommon;

/// <summary>
/// Root of a level scene, named like the scene. At validation it collects the level's checkpoints,
/// zones and traps from its children (inactive ones too); the start point is the checkpoint named
/// PlayerStartPoint and the goal the Goal below the root.
/// </summary>
public class LevelRoot : SceneRoot
{
	#region Constants

	public const string START_POINT_NAME = "PlayerStartPoint";

	#endregion
	#region Public Vars

	public Checkpoint[] checkpoints;
	public Checkpoint playerStartPoint;
	public Goal goal;
	public TriggerFireballLarge[] largeFireballTriggers;
	public HoldJumpZone[] holdJumpZones;
	public PlaceFlagZone[] placeFlagZones;
	public AllowCameraBackMovementZone[] allowCameraBackMovementZones;
	public TickReceiverAnimatorDirector animatorDirector;
	public AnimatorReset[] animatorResets;
	public TrapSpikeball[] spikeBalls;
	public AbstractTrapStatic[] staticTraps;

	#endregion
	#region Protected Vars

	/// <summary>
	/// Flags placed during the current run; they go when the run starts over.
	/// </summary>
	List<Checkpoint> placedCheckpoints = new List<Checkpoint>();

	#endregion
	#region Overrides

	protected override void OnValidateSceneRoot(OperationResultHandler resultHandler)
	{
		checkpoints = GetComponentsInChildren<Checkpoint>(true);
		playerStartPoint = GetElement<Checkpoint>("*/" + START_POINT_NAME);
		goal = GetElement<Goal>("*/" + Goal.NAME);
		largeFireballTriggers = GetComponentsInChildren<TriggerFireballLarge>(true);
		holdJumpZones = GetComponentsInChildren<HoldJumpZone>(true);
		placeFlagZones = GetComponentsInChildren<PlaceFlagZone>(true);
		allowCameraBackMovementZones = GetComponentsInChildren<AllowCameraBackMovementZone>(true);
		animatorResets = GetComponentsInChildren<AnimatorReset>(true);
		spikeBalls = GetComponentsInChildren<TrapSpikeball>(true);
		staticTraps = GetComponentsInChildren<AbstractTrapStatic>(true);

		// The director sorts the animators below the object it sits on, so it lives on the root.
		animatorDirector = GetComponent<TickReceiverAnimatorDirector>();
		if (animatorDirector == null)
		{
			animatorDirector = gameObject.AddComponent<TickReceiverAnimatorDirector>();
		}
	}

	protected override void OnDisposeSceneRoot()
	{
		placedCheckpoints.Clear();
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Shows the unlocked checkpoints and hides the locked ones; in the one life challenge every
	/// checkpoint but the player's current one is hidden. Flags placed during the run are removed,
	/// since this is called when a run starts over.
	/// </summary>
	public void HideCheckpoints(PlayerController player, bool oneLifeChallenge)
	{
		for (int i = 0; i < placedCheckpoints.Count; i++)
		{
			if (placedCheckpoints[i] != null)
			{
				Destroy(placedCheckpoints[i].gameObject);
			}
		}
		placedCheckpoints.Clear();

		for (int i = 0; i < checkpoints.Length; i++)
		{
			checkpoints[i].SetHidden(oneLifeChallenge && !player.IsCurrentCheckpoint(checkpoints[i]));
		}
	}

	/// <summary>
	/// Places a flag at position: a copy of the current checkpoint, unlocked and already reached.
	/// With makeCurrent it becomes the player's respawn point, through the player's checkpoint
	/// callback when withCallback is set.
	/// </summary>
	public void PlaceCheckpointsAtPosition(Vector3 position, Checkpoint current, PlayerController player, bool withCallback, bool makeCurrent)
	{
		GameObject copy = Instantiate(current.gameObject);
		copy.name = "PlacedCheckpoint";
		copy.transform.parent = transform;
		copy.transform.position = position;

		Checkpoint placed = copy.GetComponent<Checkpoint>();
		placed.requiresFlagTier = 0;
		placed.ResetCheckpoint();
		placed.SetHidden(false);
		placedCheckpoints.Add(placed);

		if (!makeCurrent)
		{
			return;
		}

		// Set directly: the placed flag is the respawn point even when it lies behind the
		// current one.
		player.currentCheckpoint = placed;

		if (withCallback)
		{
			player.ReachCheckpoint(placed);
		}
		else
		{
			placed.FakeReach(player);
		}
	}

	#endregion
}
