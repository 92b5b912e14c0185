using System.Collections;
using RenvaTra.InCommon.StateMachines;

namespace RenvaTra.Applications
{
	/// <summary>
	/// A state that may have to load things before it begins.
	/// </summary>
	public interface IApplicationState : IState
	{
		/// <summary>
		/// True skips preloading.
		/// </summary>
		bool hasBeenPreloaded { get; set; }

		/// <summary>
		/// The routine stepped by the state machine before the state begins.
		/// </summary>
		IEnumerable PreloadRoutine ();
	}
}
