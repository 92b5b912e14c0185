// Stand-in for UnityEngine.Behaviour (a component that can be enabled and disabled).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A component with an enabled switch; a script gets OnEnable/OnDisable when it flips.
	/// </summary>
	public class Behaviour : Component
	{
		#region Fields
		private bool enabledState = true;
		#endregion

		#region Properties
		/// <summary>Enabled behaviours are updated; scripts get OnEnable/OnDisable on change.</summary>
		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value)
					return;
				enabledState = value;
				EnabledChanged();
			}
		}

		#endregion

		#region Engine
		/// <summary>Called after <see cref="enabled"/> changes.</summary>
		internal virtual void EnabledChanged()
		{
		}
		#endregion
	}
}
