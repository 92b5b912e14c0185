/*
 * A trigger zone that widens what the follow camera tracks. When a player enters, each transform
 * in addTargets is added to the camera's targets, and when a player leaves they are removed again.
 * The camera is looked up by tag on first use and then cached. Validation makes sure a trigger
 * BoxCollider2D exists so the zone can fire and be drawn as a gizmo.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class AddTargetZone : TriggerZoneBase
{
	public Transform[] addTargets;

	BoxCollider2D boxCollider2d;
	FollowCamera followCamera;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		boxCollider2d = this.GetElement<BoxCollider2D>();
		if (boxCollider2d == null)
		{
			// When no box is found, one is added so the zone can still detect the player.
			boxCollider2d = gameObject.AddComponent<BoxCollider2D>();
		}
		boxCollider2d.isTrigger = true;
	}
	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);

		// The lookup is lazy, so the tagged camera only has to exist by the first entry or exit.
		if (followCamera == null)
		{
			followCamera = GameObject.FindWithTag(FollowCamera.TAG).GetComponent<FollowCamera>();
		}

		foreach (Transform addTarget in addTargets)
		{
			followCamera.AddTarget(addTarget);
		}
	}

	protected override void OnExit(PlayerController player)
	{
		base.OnExit(player);

		if (followCamera == null)
		{
			followCamera = GameObject.FindWithTag(FollowCamera.TAG).GetComponent<FollowCamera>();
		}

		foreach (Transform addTarget in addTargets)
		{
			followCamera.RemoveTarget(addTarget);
		}
	}

	protected override void OnDrawGizmos()
	{
		if (boxCollider2d == null)
		{
			return;
		}

		Gizmos.color = new Color(0, 0, 1, 0.5f); ;
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.DrawCube(boxCollider2d.offset, boxCollider2d.size);

		base.OnDrawGizmos();
	}
}
