/*
 * Pooled fireball explosion effect. Activate records the owning pool and enables the object,
 * PlayAtPosition moves it and starts its animation, sprite animation and particles, and Update
 * returns it to the pool once playback ends.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;

public class FireballExplosion : PVMonoBehaviour
{
	[SerializeField] private string stateExplosion;
	[SerializeField] private string trigger;

	private PoolFireballExplosion pool;

	private ParticleSystem particles;
	private new Animation animation;
	private tk2dSpriteAnimator spriteAnimator;

	private bool inUse;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		particles = GetElement<ParticleSystem>("*/Particles");
		animation = GetElement<Animation>();
		spriteAnimator = GetElement<tk2dSpriteAnimator>("*/Sprite");
	}

	private void Update()
	{
		if (!inUse)
			return;

		// The object returns only after both the Animation and the particles have stopped, so the
		// longer one sets the timing; the sprite animator is not checked.
		if (!animation.isPlaying && !particles.isPlaying)
			ReturnToPool();
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void Activate(PoolFireballExplosion pool)
	{
		this.pool = pool;
		gameObject.SetActive(true);
	}

	public void PlayAtPosition(Vector3 position)
	{
		inUse = true;

		transform.position = position;

		animation.Play();
		spriteAnimator.Play();
		particles.Play();
	}

	public void ReturnToPool()
	{
		// The pool field is set by Activate, so that call must come first.
		pool.ReturnToPool(this);
	}
}
