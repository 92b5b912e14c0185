/*
 * Fires one pooled large fireball when a player enters, then stays disarmed until ResetTrigger
 * rearms it. armed starts false, so nothing fires until ResetTrigger has been called once. The
 * fireball spawns at fireFromTransform's x and z, at the height of spawnHeight, and takes the
 * source's rotation. It is pushed right by fireForce and carries this trigger's key, which
 * SetGoogleKey builds from the base string and position.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class TriggerFireballLarge : TriggerZoneBase, IPlayerKiller 
{
	public Transform fireFromTransform;
	[SerializeField] Transform spawnHeight;
	[SerializeField] PoolFireballLarge poolFireBallLarge;
	[SerializeField] float fireForce = 15f;
	[SerializeField] string googleKeyBase = "TriggerFireballLarge";
	[SerializeField] string googleKey;

	bool armed;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);
		this.AssertNotNull(poolFireBallLarge, "poolFireBallLarge");

		spawnHeight = this.GetElement<Transform>("*/SpawnHeight");

		if (string.IsNullOrEmpty (googleKeyBase)) 
		{
			pResultHandler (new OperationResultMessage () {
				success = false,
				message = "No googleKeyBase assigned",
				source = this
			});
		}
	}

	public void ResetTrigger()
	{
		Rearm();
	}

	void Rearm()
	{
		armed = true;
	}

	protected override void OnEnter(PlayerController player)
	{
		Fire();
	}

    public void SetGoogleKey()
    {
    	if (!string.IsNullOrEmpty(googleKeyBase))
    	{
    		googleKey = string.Format("{0}_{1}", googleKeyBase, ((Vector2)transform.position).ToString() );
    		name = googleKey;
    	}
    }

    public string GetGoogleKey()
    {
    	return googleKey;
    }

    public GameObject GetGameObject()
    {
    	return gameObject;
    }

	void Fire()
	{
		if (!armed)
		{
			return;
		}

		// Disarming comes before the null checks, so a missing pool or source still uses up the
		// shot.
		armed = false;

		if (poolFireBallLarge != null && fireFromTransform != null)
		{
			var fireball = poolFireBallLarge.Fetch();

			var spawnPos = fireFromTransform.position;
			spawnPos.y = spawnHeight.position.y;

			fireball.transform.position = spawnPos;
			fireball.transform.rotation = fireFromTransform.rotation;
			// The force always points along world right, whatever fireFromTransform's rotation is.
			fireball.moveForce = Vector2.right * fireForce;
			fireball.StartOrResume();
			fireball.SetGoogleKey(googleKey);
		}
	}


}
