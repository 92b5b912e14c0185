// Stand-in for UnityEngine.MonoBehaviour (base of scripts; messages and coroutines run by EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of scripts. The engine calls their message methods (Awake, Start, Update, ...) by name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		#region Fields
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool enableSent;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		#endregion

		#region Coroutines
		/// <summary>Runs the routine to its first yield now, then on from frame to frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if ((object)owner == null || !owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		/// <summary>Stops every coroutine of this script.</summary>
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				c.Stop();
		}
		#endregion

		#region Engine
		/// <summary>Sends OnEnable/OnDisable when the switch flips on an active object.</summary>
		internal override void EnabledChanged()
		{
			if ((object)owner == null || !awoken || isDestroyed || !owner.activeInHierarchy)
				return;
			if (enabled)
				EngineHost.SendEnable(this);
			else
				EngineHost.SendDisable(this);
		}
		#endregion
	}
}
