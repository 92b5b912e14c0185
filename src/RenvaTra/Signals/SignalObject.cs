using System;
using System.Collections.Generic;
using RenvaTra.ProgrammableResource;

namespace RenvaTra.Signals
{
	/// <summary>
	/// An asset that calls its listeners when invoked. Each listener is kept under a group: the
	/// group is an event name ("Equip", "Buy") or a tag ("gameSession", "OneShot") under which a set
	/// of listeners is cleared together.
	/// </summary>
	public class SignalObject : PRScriptableObject
	{
		#region Data (Consider as private)
		/// <summary>
		/// Listeners by group, in the order they were added. Not serialized: listeners belong to a
		/// run, not to the asset.
		/// </summary>
		[NonSerialized]
		private Dictionary<string, List<Action<SignalObject>>> _listeners;

		private Dictionary<string, List<Action<SignalObject>>> listeners
		{
			get
			{
				if (_listeners == null)
				{
					_listeners = new Dictionary<string, List<Action<SignalObject>>>();
				}
				return _listeners;
			}
		}
		#endregion

		#region Listeners
		/// <summary>
		/// Adds pListener under pGroup. Adding the same listener to the same group again does
		/// nothing, so a second validation does not double the calls.
		/// </summary>
		public void AddListener(Action<SignalObject> pListener, string pGroup)
		{
			List<Action<SignalObject>> group;
			if (!listeners.TryGetValue(pGroup, out group))
			{
				group = new List<Action<SignalObject>>();
				listeners.Add(pGroup, group);
			}

			if (!group.Contains(pListener))
			{
				group.Add(pListener);
			}
		}

		/// <summary>
		/// Removes pListener from pGroup; other groups keep it.
		/// </summary>
		public void RemoveListener(Action<SignalObject> pListener, string pGroup)
		{
			List<Action<SignalObject>> group;
			if (listeners.TryGetValue(pGroup, out group))
			{
				group.Remove(pListener);
			}
		}

		/// <summary>
		/// Removes every listener of pGroup.
		/// </summary>
		public void ClearListeners(string pGroup)
		{
			listeners.Remove(pGroup);
		}

		/// <summary>
		/// Removes every listener of every group.
		/// </summary>
		public void ClearAllListeners()
		{
			listeners.Clear();
		}
		#endregion

		#region Invoking
		/// <summary>
		/// Calls the listeners of every group with this signal.
		/// </summary>
		public void Invoke()
		{
			// A copy is called, because listeners add and remove listeners while they run.
			List<Action<SignalObject>> calls = new List<Action<SignalObject>>();
			foreach (List<Action<SignalObject>> group in listeners.Values)
			{
				calls.AddRange(group);
			}
			Call(calls);
		}

		/// <summary>
		/// Calls only the listeners of pGroup with this signal.
		/// </summary>
		public void Invoke(string pGroup)
		{
			List<Action<SignalObject>> group;
			if (listeners.TryGetValue(pGroup, out group))
			{
				Call(new List<Action<SignalObject>>(group));
			}
		}

		private void Call(List<Action<SignalObject>> pCalls)
		{
			for (int i = 0; i < pCalls.Count; i++)
			{
				pCalls[i](this);
			}
		}
		#endregion
	}
}
