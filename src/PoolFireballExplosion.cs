using UnityEngine;

/// <summary>
/// Fixed-size pool of FireballExplosions; a fetched one is activated with this pool so it can return itself.
/// </summary>
public class PoolFireballExplosion : FixedSizePool<FireballExplosion>
{
	#region Overrides

	public override void OnReturnedToPool(FireballExplosion pInstance)
	{
		pInstance.Deactivate();
	}

	public override void OnFetchedFromPool(FireballExplosion pInstance)
	{
		pInstance.Activate(this);
	}

	#endregion
}
