/*
 * While a player is inside this zone, each frame sets the follow camera's minX to that player's x
 * position; leaving the zone stops the updates.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class AllowCameraBackMovementZone : TriggerZoneBase
{
	public FollowCamera followCamera;
	PlayerController player;

	void Update()
	{				
		if (!player || !followCamera) 
		{
			return;
		}

		followCamera.minX = player.transform.position.x;
	}

	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);
		this.player = player;
	}

	protected override void OnExit(PlayerController player)
	{
		base.OnExit(player);
		this.player = null;
	}
}
