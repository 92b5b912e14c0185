using System;
using System.Collections.Generic;

namespace RenvaTra.Collections
{
	/// <summary>
	/// Keyed pools of reusable objects. Each key holds one PoolCollection that creates, hands out
	/// and takes back items of one type.
	/// </summary>
	public class Pool
	{
		#region Data (Consider as private)
		private Dictionary<string, object> _collections = new Dictionary<string, object>();
		#endregion

		#region Public methods
		/// <summary>
		/// Registers a collection under pKey, replacing any collection of that key. pCreate builds an
		/// item from pPrefab (which may be null); pPreCreateAmount items are built at once and start
		/// free. pOnFetch runs when an item is handed out, pOnReturn when it comes back.
		/// </summary>
		public void AddPrefab<T>(T pPrefab, string pKey, Action<T, PoolCollection<T>> pOnFetch, Action<T> pOnReturn, Func<T, T> pCreate, int pPreCreateAmount)
		{
			PoolCollection<T> collection = new PoolCollection<T>(pPrefab, pOnFetch, pOnReturn, pCreate);
			_collections[pKey] = collection;

			for (int i = 0; i < pPreCreateAmount; i++)
			{
				collection.Free.Add(collection.Create());
			}
		}

		/// <summary>
		/// Hands out an item of the pKey collection: a free one or, when none is free, a new one.
		/// Returns the default (null) when no collection of that key and type exists.
		/// </summary>
		public T GetOrCreate<T>(string pKey)
		{
			PoolCollection<T> collection = GetPoolCollection<T>(pKey);
			if (collection == null)
			{
				return default(T);
			}
			return collection.Fetch();
		}

		/// <summary>
		/// The collection registered under pKey, or null when there is none of that type.
		/// </summary>
		public PoolCollection<T> GetPoolCollection<T>(string pKey)
		{
			object collection;
			if (_collections.TryGetValue(pKey, out collection))
			{
				return collection as PoolCollection<T>;
			}
			return null;
		}

		/// <summary>
		/// Gives pObj back to the pKey collection; items that are not in use there are ignored.
		/// </summary>
		public void Return<T>(T pObj, string pKey)
		{
			PoolCollection<T> collection = GetPoolCollection<T>(pKey);
			if (collection != null)
			{
				collection.Return(pObj);
			}
		}

		/// <summary>
		/// Forgets the pKey collection. Its items are left as they are; destroy them first if needed.
		/// </summary>
		public void RemovePoolCollection<T>(string pKey)
		{
			if (GetPoolCollection<T>(pKey) != null)
			{
				_collections.Remove(pKey);
			}
		}
		#endregion
	}
}
