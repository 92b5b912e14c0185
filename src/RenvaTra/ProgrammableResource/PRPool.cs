using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// A pool asset: CreatePool makes a home object in the scene holding size copies of the
	/// prefab; Fetch hands out a free item (making one more when none is free) and ReturnToPool
	/// takes it back. The hooks switch items on and off.
	/// </summary>
	public abstract class PRPool<T> : PRScriptableObject, IPRPool where T : Component
	{
		#region Fields

		/// <summary>
		/// The item copied into the pool.
		/// </summary>
		public T prefab;

		/// <summary>
		/// The number of items CreatePool makes.
		/// </summary>
		public int size = 10;

		/// <summary>
		/// The home of the items in the scene; null until CreatePool.
		/// </summary>
		[System.NonSerialized]
		public PRPoolHome poolHome;

		#endregion
		#region Hooks

		/// <summary>
		/// Called on an item when it is handed out.
		/// </summary>
		public abstract void OnFetchedFromPool (T pInstance);

		/// <summary>
		/// Called on an item when it is made and whenever it comes back.
		/// </summary>
		public abstract void OnReturnedToPool (T pInstance);

		/// <summary>
		/// Called before CreatePool makes the home.
		/// </summary>
		protected virtual void BeforePoolCreated ()
		{
		}

		/// <summary>
		/// Called once CreatePool has filled the home.
		/// </summary>
		protected virtual void OnPoolCreated ()
		{
		}

		/// <summary>
		/// Called whenever items were made.
		/// </summary>
		protected virtual void OnPoolSizeChange ()
		{
		}

		#endregion
		#region IPRPool members

		/// <summary>
		/// Whether the home exists.
		/// </summary>
		public bool exists
		{
			get { return poolHome != null; }
		}

		/// <summary>
		/// Makes the home under pPlaceToLive and fills it with size items.
		/// </summary>
		public void CreatePool (Transform pPlaceToLive)
		{
			BeforePoolCreated ();

			GameObject home = new GameObject (name);

			home.transform.parent = pPlaceToLive;
			poolHome = home.AddComponent<PRPoolHome> ();

			for (int i = 0; i < size; i++)
			{
				AddItem ();
			}

			OnPoolSizeChange ();
			OnPoolCreated ();
			UpdateName ();
		}

		/// <summary>
		/// Destroys the home and every item in it.
		/// </summary>
		public void DestroyHome ()
		{
			if (poolHome != null)
			{
				Object.Destroy (poolHome.gameObject);
			}

			poolHome = null;
		}

		/// <summary>
		/// Takes the pool down.
		/// </summary>
		public void Teardown ()
		{
			DestroyHome ();
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Hands out a free item, making one when none is free; null without a home.
		/// </summary>
		public virtual T Fetch ()
		{
			if (!CheckConsistency ())
			{
				return null;
			}

			if (poolHome.pool.Count == 0)
			{
				AddItem ();
				OnPoolSizeChange ();
			}

			T item = poolHome.pool.Dequeue () as T;

			poolHome.inUse.Add (item);
			OnFetchedFromPool (item);
			UpdateName ();

			return item;
		}

		/// <summary>
		/// Returns every item in use. Walks backwards because ReturnToPool removes the entry from
		/// inUse.
		/// </summary>
		public void ReturnAllToPool ()
		{
			for (int i = poolHome.inUse.Count - 1; i >= 0; i--)
			{
				if (poolHome.inUse[i] is T)
				{
					ReturnToPool (poolHome.inUse[i] as T);
				}
				else
				{
					Debug.LogWarning (string.Format ("Pool contains non {0} object: {1}", typeof(T).Name, poolHome.inUse[i].name));
				}
			}
		}

		/// <summary>
		/// Takes an item in use back.
		/// </summary>
		public void ReturnToPool (T pInstance)
		{
			if (!CheckConsistency () || !poolHome.inUse.Remove (pInstance))
			{
				return;
			}

			poolHome.pool.Enqueue (pInstance);
			OnReturnedToPool (pInstance);
			UpdateName ();
		}

		#endregion
		#region Protected methods

		/// <summary>
		/// True when the home exists; logs an error otherwise.
		/// </summary>
		protected bool CheckConsistency ()
		{
			if (poolHome == null)
			{
				Debug.LogError (string.Format ("Pool {0} has no home: CreatePool was not called", name));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Names the home after the pool and its counts.
		/// </summary>
		protected void UpdateName ()
		{
			if (poolHome != null)
			{
				poolHome.name = string.Format ("{0} ({1} free, {2} in use)", name, poolHome.pool.Count, poolHome.inUse.Count);
			}
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Makes one free item under the home.
		/// </summary>
		void AddItem ()
		{
			T item = Object.Instantiate (prefab);

			item.transform.parent = poolHome.transform;
			poolHome.pool.Enqueue (item);
			OnReturnedToPool (item);
		}

		#endregion
	}
}
