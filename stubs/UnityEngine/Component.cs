// Stand-in for UnityEngine.Component (a part of a GameObject; lookups forward to the GameObject).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything attached to a GameObject.
	/// </summary>
	public class Component : Object
	{
		#region Fields
		[NonSerialized] internal GameObject owner;
		#endregion

		#region Properties
		/// <summary>The GameObject this component is attached to.</summary>
		public GameObject gameObject { get { return owner; } }

		/// <summary>The Transform of the GameObject.</summary>
		public Transform transform { get { return (object)owner == null ? null : owner.transform; } }

		/// <summary>The GameObject's name.</summary>
		public override string name
		{
			get { return (object)owner == null ? base.name : owner.name; }
			set
			{
				if ((object)owner == null)
					base.name = value;
				else
					owner.name = value;
			}
		}
		#endregion

		#region Lookups
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		#endregion
	}
}
