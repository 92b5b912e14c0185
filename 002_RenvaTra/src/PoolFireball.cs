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
			if (poolHome.inUse[i] is Fireball)
			{
				ReturnToPool(poolHome.inUse[i] as Fireball);
			}
			else
			{
				Debug.LogWarning(string.Format("Pool contains non Fireball object: {0}", poolHome.inUse[i].name));
			}
		}
	}

	#endregion
}
