/*
 * A trigger zone that raises the onEnter and onExit callbacks when a player enters or leaves its
 * box, leaving the response to subscribers. Validation finds or adds a BoxCollider2D and makes it
 * a trigger, and the box is drawn in zoneColor in the editor.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using System;

public class HoldJumpZone : TriggerZoneBase
{
	public Action onEnter;
	public Action onExit;

	public Color zoneColor = new Color(0, 0, 1, 0.5f);
	BoxCollider2D boxCollider2d;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		boxCollider2d = this.GetElement<BoxCollider2D>();
		if (boxCollider2d == null)
		{
			boxCollider2d = gameObject.AddComponent<BoxCollider2D>();
		}
		boxCollider2d.isTrigger = true;
	}

	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);

		// The null check skips the call when nothing is subscribed.
		if (onEnter != null)
		{
			onEnter();
		}
	}

	protected override void OnExit(PlayerController player)
	{
		base.OnExit(player);

		if (onExit != null)
		{
			onExit();
		}
	}

	protected override void OnDrawGizmos()
	{
		if (boxCollider2d == null)
		{
			return;
		}

		Gizmos.color = zoneColor;
		// The local-to-world matrix makes the gizmo follow the zone's position, rotation and
		// scale, with offset and size in local units.
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.DrawCube(boxCollider2d.offset, boxCollider2d.size);

		base.OnDrawGizmos();
	}
}
