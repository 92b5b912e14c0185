/*
 * Large pooled fireball that kills through its trigger zone instead of through a physical
 * collision. Activate binds the owning pool and plays the Animation, StartOrResume starts the
 * particles and launches the body, and Pause stops both and disarms it. The inUse flag set by
 * those two decides whether entering the zone kills. Despawn returns it to the pool, and Deativate
 * also parks it at its parent's origin.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

public class FireballLarge : TriggerZoneBase, IPlayerKiller
{
	public Vector2 moveForce;

	private Rigidbody2D rb;

	[SerializeField]
	private AudioClip[] playerDeathSounds;

	[SerializeField]
	private string googleKey;

	private PoolFireballLarge pool;
	private ParticleSystem[] particles;
	private Animation animation;
	private bool inUse;
	
	#region Implementation of PVMonoBehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		rb = this.GetElement<Rigidbody2D>();
		AssertEqualsOrMore(1, playerDeathSounds.Length, "playerDeathSounds.Length");
		// Passing true also collects particle systems on inactive children.
		particles = GetComponentsInChildren<ParticleSystem>(true);
		animation = this.GetElement<Animation>();
	}

	#endregion
	#region implementation of PoolableBase

	public void Despawn()
	{
		pool.ReturnToPool(this);
	}

	#endregion
	
	public void Deativate()
	{
		Pause();
		transform.localPosition = Vector3.zero;
	}

    public void Activate(PoolFireballLarge pool)
    {
        this.pool = pool;
		animation.Play();
    }

	/// <summary>
	/// The new keyword hides the base methods, so callers holding a base-class reference reach the
	/// base versions, not these.
	/// </summary>
	public new void Pause()
	{
		particles.ForEach(x => x.Stop());
		rb.velocity = Vector2.zero;
		inUse = false;
	}
	
	public new void StartOrResume()
	{
		particles.ForEach(x => x.Play());
		// Zeroing velocity first makes the launch speed depend only on moveForce and mass, not on
		// leftover motion.
		rb.velocity = Vector2.zero;
		rb.AddForce(moveForce, ForceMode2D.Impulse);
		inUse = true;
	}

	protected override void OnEnter(PlayerController player)
	{
		// A paused fireball does not kill, even when the player stands in the zone.
		if(!inUse)
		{
			return;
		}
		base.OnEnter(player);
		int randomIndex = UnityEngine.Random.Range(0, playerDeathSounds.Length);
		if (randomIndex < playerDeathSounds.Length)
		{
			player.Kill(GetGoogleKey(), playerDeathSounds[randomIndex]);
		}
		else
		{
			Debug.LogWarning("FireballLarge tried to play audio index out of range");
			player.Kill(GetGoogleKey());
		}
	}
	
	#region implementation of IPlayerKiller

	public void SetGoogleKey()
	{
		Debug.LogWarning("SetGoogleKey() called on a largeFireball, shouldn't happen");
	}
	
	public void SetGoogleKey(string googleKey)
	{
		this.googleKey = googleKey;
	}
	
	public string GetGoogleKey()
	{
		return googleKey;
	}
	
	public GameObject GetGameObject()
	{
		return gameObject;
	}
	

	#endregion
}
