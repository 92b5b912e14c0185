using UnityEngine;

/// <summary>
/// Fixed-size pool of FireballLarges; a fetched one is activated with this pool so it can return itself.
/// </summary>
public class PoolFireballLarge : FixedSizePool<FireballLarge>
{
	#region Overrides

	public override void OnReturnedToPool(FireballLarge pInstance)
	{
		pInstance.Deativate();
	}

	public override void OnFetchedFromPool(FireballLarge pInstance)
	{
		pInstance.Activate(this);
	}

	#endregion
}
