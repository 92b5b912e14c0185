using RenvaTra.ChainReactions;

namespace RenvaTra.Applications
{
	/// <summary>
	/// The state entered while another state preloads.
	/// </summary>
	public interface IApplicationLoadState : IApplicationState
	{
		/// <summary>
		/// Takes over the preload chain and changes to pNextState once it has finished.
		/// </summary>
		void BeginLoad (ChainReaction pChainReaction, IApplicationState pNextState);
	}
}
