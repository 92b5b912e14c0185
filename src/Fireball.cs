/*
 * Pooled projectile that flies under an impulse and explodes on any collision. Activate binds it
 * to the pool that owns it, StartOrResume pushes it and Pause stops it. A collision places an
 * explosion from poolExplosion at the average contact point, hands the fireball back to its pool,
 * and kills the struck object if it has a PlayerController, using a randomly chosen death sound.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Fireball : PVMonoBehaviour, IPlayerKiller
{
	public Vector2 moveForce;

    [SerializeField]
    private PoolFireballExplosion poolExplosion;

	[SerializeField]
	private AudioClip[] playerDeathSounds;
	
	[SerializeField]
	private string googleKey;
	
	private Rigidbody2D rb;
    private PoolFireball pool;
    private tk2dSpriteAnimator spriteAnimator;

	#region implementaion of PVMonoBehaviour

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		// Validation demands at least one death sound, so the random pick in the collision handler
		// always has a clip to choose.
		AssertEqualsOrMore(1, playerDeathSounds.Length, "playerDeathSounds.Length");
		rb = this.GetElement<Rigidbody2D>();
		spriteAnimator = this.GetElement<tk2dSpriteAnimator>("*/Fire");
	}
	
	public void SetGoogleKey()
	{
		// The parameterless form only warns; the key must come through the overload below.
		Debug.LogWarning("SetGoogleKey() called on a fireball, shouldn't happen");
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
	#region private methods

	// Use this for initialization
	void Start()
	{
	    // Starts on a random frame so several fireballs do not flicker in sync; Range with ints
	    // excludes the top value, so Length gives every frame a chance.
	    spriteAnimator.PlayFromFrame(Random.Range(0, spriteAnimator.CurrentClip.frames.Length));
	}

    public void Deativate()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Explode returns the fireball to this stored pool, so Activate must run before any collision.
    /// </summary>
    public void Activate(PoolFireball pool)
    {
        this.pool = pool;
        gameObject.SetActive(true);
    }

	public void Pause()
	{
		rb.velocity = Vector2.zero;
	}
	
	public void StartOrResume()
	{
		// Impulse adds to the current velocity, so calling this again without Pause speeds the
		// fireball up.
		rb.AddForce(moveForce, ForceMode2D.Impulse);
	}

	#endregion
	
	#region private methods

    private void Explode(Vector3 position)
    {
        FireballExplosion explosion = poolExplosion.Fetch();
        explosion.PlayAtPosition(position);
        pool.ReturnToPool(this);
    }

	#endregion
	#region hit detection

	protected void OnCollisionEnter2D(Collision2D col)
	{
		if(col.contacts.Length > 0)
		{
			// Averages the contact points; for example, contacts at (0,0) and (2,0) give (1,0).
			// The z value is then taken from the fireball.
			Vector3 explosionWorldPosition = Vector3.zero;
		    foreach (ContactPoint2D contactPoint in col.contacts)
		    {
				explosionWorldPosition += (Vector3)contactPoint.point;
		    }
		    explosionWorldPosition /= col.contacts.Length;
	        explosionWorldPosition.z = transform.position.z;
		    Explode(explosionWorldPosition);
			// The player check runs after the fireball has already been handed back to its pool,
			// using data from the collision.
			var player = col.gameObject.GetComponent<PlayerController>();
			if (player != null)
			{
				int randomIndex = UnityEngine.Random.Range(0, playerDeathSounds.Length);
				if (randomIndex < playerDeathSounds.Length)
				{
					player.Kill(GetGoogleKey(), playerDeathSounds[randomIndex]);
				}
				else
				{
					Debug.LogWarning("Fireball tried to play audio index out of range");
					player.Kill(GetGoogleKey());
				}
			}
		}
	}
	
	#endregion
}
