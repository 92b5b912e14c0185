/*
 * Event contract with Begin, Update and End hooks, a CheckComplete test and a settable time
 * provider.
 */
using System;

namespace RenvaTra.ChainReactions
{
	public interface IChainReactionEvent
	{
		ITimeProvider timeProvider { get; set; }
		void Begin();
		void Update();
		void End();
		Boolean CheckComplete();
	}	
}
