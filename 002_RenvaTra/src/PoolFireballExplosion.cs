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

	protected override void BeforePoolCreated() {}
	protected override void OnPoolCreated() {}
	protected override void OnPoolSizeChange() {}

	#endregion
	#region Public Functions

	/// <summary>
	/// Returns every object in use. Walks backwards because ReturnToPool removes the entry from
	/// inUse.
	/// </summary>
	public void ReturnAllToPool()
	{
		for (int i = poolHome.inUse.Count - 1; i >= 0; i--)
		{
			if (poolHome.inUse[i] is FireballExplosion)
			{
				ReturnToPool(poolHome.inUse[i] as FireballExplosion);
			}
			else
			{
				Debug.LogWarning(string.Format("Pool contains non FireballExplosion object: {0}", poolHome.inUse[i].name));
			}
		}
	}

	#endregion
}
