using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Flag checkpoint. It is locked until the player owns its flag tier, and a locked or hidden
/// checkpoint is switched off. The player reaches it by touching it; it then becomes the
/// player's respawn point if it lies further right than the current one.
/// </summary>
public class Checkpoint : TriggerZoneBase
{
	#region Inspector Vars

	/// <summary>
	/// Flag tiers the player must own; 0 is always unlocked.
	/// </summary>
	public int requiresFlagTier;

	#endregion
	#region Properties

	/// <summary>
	/// Whether the owned flag tiers were too few at the last UpdateState.
	/// </summary>
	public bool Locked { get; private set; }

	#endregion
	#region Protected Vars

	bool hidden;
	bool reached;

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		// Adds a trigger box if there is no collider, so the player can always touch the
		// checkpoint.
		Collider2D collider2d = GetComponent<Collider2D>();
		if (collider2d == null)
		{
			collider2d = gameObject.AddComponent<BoxCollider2D>();
		}
		collider2d.isTrigger = true;

		if (Application.isPlaying)
		{
			UpdateState();
		}
	}

	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);

		// The respawn point the player stands on is not reached again.
		if (Locked || reached || player.IsCurrentCheckpoint(this))
		{
			return;
		}

		reached = true;
		player.ReachCheckpoint(this);
	}

	#endregion
	#region Public Functions

	/// <summary>
	/// Reads the owned flag tiers again and switches the checkpoint off while locked or hidden.
	/// </summary>
	public void UpdateState()
	{
		Locked = requiresFlagTier > UnibillUtility.OwnedFlagTiers();
		gameObject.SetActive(!Locked && !hidden);
	}

	/// <summary>
	/// Marks the checkpoint reached and makes it the player's respawn point, without the
	/// player's checkpoint callback.
	/// </summary>
	public void FakeReach(PlayerController player)
	{
		reached = true;
		player.SetCheckpoint(this);
	}

	/// <summary>
	/// Makes the checkpoint reachable again.
	/// </summary>
	public void ResetCheckpoint()
	{
		reached = false;
	}

	/// <summary>
	/// Hides or shows the checkpoint whatever its lock; applied at once.
	/// </summary>
	public void SetHidden(bool hidden)
	{
		this.hidden = hidden;
		UpdateState();
	}

	#endregion
}
