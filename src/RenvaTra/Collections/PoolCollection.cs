using System;
using System.Collections.Generic;

namespace RenvaTra.Collections
{
	/// <summary>
	/// The items of one Pool key: those handed out (InUse) and those waiting (Free).
	/// </summary>
	public class PoolCollection<T>
	{
		#region Data (Consider as private)
		private T _prefab;
		private Action<T, PoolCollection<T>> _onFetch;
		private Action<T> _onReturn;
		private Func<T, T> _create;
		#endregion

		#region Data (Consider as public)
		/// <summary>
		/// Items handed out and not yet returned.
		/// </summary>
		public List<T> InUse = new List<T>();
		/// <summary>
		/// Items waiting to be handed out.
		/// </summary>
		public List<T> Free = new List<T>();
		#endregion

		public PoolCollection(T pPrefab, Action<T, PoolCollection<T>> pOnFetch, Action<T> pOnReturn, Func<T, T> pCreate)
		{
			_prefab = pPrefab;
			_onFetch = pOnFetch;
			_onReturn = pOnReturn;
			_create = pCreate;
		}

		#region Public methods
		/// <summary>
		/// Moves pObj from InUse to Free and resets it. An item that is not in use is ignored, so a
		/// second return of the same item does nothing.
		/// </summary>
		public void Return(T pObj)
		{
			if (!InUse.Remove(pObj))
			{
				return;
			}

			Free.Add(pObj);

			if (_onReturn != null)
			{
				_onReturn(pObj);
			}
		}
		#endregion

		#region Pool access
		/// <summary>
		/// Builds a new item from the prefab; it belongs to neither list yet.
		/// </summary>
		internal T Create()
		{
			return _create != null ? _create(_prefab) : _prefab;
		}

		/// <summary>
		/// Takes a free item, or creates one, moves it to InUse and runs the fetch callback. Free
		/// items that were destroyed meanwhile (engine objects equal to null) are dropped.
		/// </summary>
		internal T Fetch()
		{
			T item = default(T);
			bool found = false;

			while (Free.Count > 0 && !found)
			{
				item = Free[Free.Count - 1];
				Free.RemoveAt(Free.Count - 1);
				found = !IsDestroyed(item);
			}

			if (!found)
			{
				item = Create();
			}

			if (item == null || IsDestroyed(item))
			{
				return default(T);
			}

			InUse.Add(item);

			if (_onFetch != null)
			{
				_onFetch(item, this);
			}

			return item;
		}

		static bool IsDestroyed(T pItem)
		{
			UnityEngine.Object engineObject = pItem as UnityEngine.Object;
			return !ReferenceEquals(engineObject, null) && engineObject == null;
		}
		#endregion
	}
}
