/*
 * Hands out pooled components from a fixed stock: when the free queue is empty, Fetch reclaims the
 * earliest entry still in use before dequeuing, so a caller still gets an object.
 */
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

public abstract class FixedSizePool<T> : PRPool<T> where T : Component
{
	#region Constructors

	protected FixedSizePool() { }

	#endregion
	#region Overrides

	public override T Fetch()
	{
		if(!CheckConsistency())
		{
			return null;
		}

		// When the queue is empty, inUse[0] is reclaimed; since Add appends below, index 0 holds
		// the entry fetched earliest.
		if(poolHome.pool.Count <= 0)
		{
			ReturnOldestInUse();
		}
		
		Component component = poolHome.pool.Dequeue();

		if(component == null)
		{
			Debug.LogError(string.Format("Null reference found in pool {0}", name));
		}

		poolHome.inUse.Add(component);

		OnFetchedFromPool(component as T);

		UpdateName();

		return component as T;
	}

	#endregion

	void ReturnOldestInUse()
	{
		ReturnToPool(poolHome.inUse[0] as T);
	}
}
