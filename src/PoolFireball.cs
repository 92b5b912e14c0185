using UnityEngine;

/// <summary>
/// Fixed-size pool of Fireballs; a fetched one is activated with this pool so it can return itself.
/// </summary>
public class PoolFireball : FixedSizePool<Fireball>
{
	#region Overrides

	public override void OnReturnedToPool(Fireball pInstance)
	{
		pInstance.Deativate();
	}

	public override void OnFetchedFromPool(Fireball pInstance)
	{
		pInstance.Activate(this);
	}

	#endregion
}
