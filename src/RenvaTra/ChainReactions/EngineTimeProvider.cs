using UnityEngine;

namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// The default clock of a chain: the engine's Time.time.
	/// </summary>
	internal class EngineTimeProvider : ITimeProvider
	{
		#region ITimeProvider members

		public float Now ()
		{
			return Time.time;
		}

		#endregion
	}
}
