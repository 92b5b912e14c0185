/*
 * Trigger zone marking the level goal. Validation makes its 2D box collider a trigger, renames the
 * object and moves it to the PlayerTriggers layer. Entering or leaving calls the player's goal
 * methods, and gizmos draw the box in translucent green.
 */
using UnityEngine;
using RenvaTra.InCommon;

public class Goal : TriggerZoneBase 
{	
	#region Constants

	public const string NAME = "Goal";

	#endregion
	#region Protected Vars

	BoxCollider2D boxCollider2d = null;

	#endregion
	#region Overrides

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		boxCollider2d = GetElement<BoxCollider2D>();

		if(boxCollider2d != null)
		{
			boxCollider2d.isTrigger = true;
		}

		gameObject.name = NAME;

		// The layer is assigned only when it exists, since NameToLayer returns -1 for an unknown
		// name.
		if(AssertLayerExists("PlayerTriggers"))
		{
			gameObject.layer = LayerMask.NameToLayer("PlayerTriggers");
			AssertIsLayer("PlayerTriggers");
		}
	}

	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);

		player.EnterGoal();
	}

	protected override void OnExit(PlayerController player)
	{
		base.OnExit(player);

		// Only the exit path checks the player for null before calling into it.
		if(player != null)
		{
			player.ExitGoal();
		}
	}

	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();

		if(boxCollider2d == null)
		{
			return;
		}

		Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.5f);

		// The object's local-to-world matrix makes the cube follow its position, rotation and
		// scale, so offset and size stay in local units.
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.DrawCube(boxCollider2d.offset, boxCollider2d.size);
	}

	#endregion
}
