/*
 * A kill zone variant that acts on leaving rather than entering. On entry it only removes the
 * player's camera target from the follow camera. The kill, with a random death sound, happens when
 * the player exits. Neither override calls the base, so entering does not kill.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class OutsideScreenKillZone : KillZone
{
	FollowCamera followCamera;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

	}

	protected override void OnEnter(PlayerController player)
	{
		if (followCamera == null)
		{
			followCamera = GameObject.FindWithTag(FollowCamera.TAG).GetComponent<FollowCamera>();
		}

		followCamera.RemoveTarget(player.cameraTarget);
	}

	protected override void OnExit(PlayerController player)
	{
		var sfxIndex = Random.Range(0, playerDeathSounds.Length);

		if (sfxIndex < playerDeathSounds.Length)
		{
			player.Kill(GetGoogleKey(), playerDeathSounds[sfxIndex]);
		}
		else
		{
			Debug.LogWarning("OutsideScreenKillZone tried to play audio index out of range");
			player.Kill(GetGoogleKey(), null);
		}
	}
}
