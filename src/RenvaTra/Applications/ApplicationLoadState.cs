using RenvaTra.InCommon.StateMachines;
using RenvaTra.ChainReactions;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Advances its chain only while the state machine calls Update on it.
	/// </summary>
	public class ApplicationLoadState : ApplicationState, IApplicationLoadState
	{
		/// <summary>
		/// The chainreaction.
		/// </summary>
		private ChainReaction chainreaction;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.Applications.ApplicationLoadState"/> class.
		/// </summary>
		public ApplicationLoadState () : base ()
		{
			
		}
		
		/// <summary>
		/// Begins the load.
		/// </summary>
		/// <param name="pChainReaction">P chain reaction.</param>
		public void BeginLoad (ChainReaction pChainReaction, IApplicationState pNextState)
		{
			// Marked preloaded so VerifyState passes it through instead of wrapping it in another
			// load state.
			hasBeenPreloaded = true;
			
			chainreaction = pChainReaction;
			
			// Appended to the end of the chain, so the change runs only after every preload step.
			chainreaction.AddAction (() => 
			{
				// Marked before ChangeState, so VerifyState enters the target directly instead of
				// preloading it again.
				pNextState.hasBeenPreloaded = true;
				ChangeState (pNextState);
			});
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		public override void Update ()
		{
			// update the loader
			if (chainreaction != null)
				chainreaction.Update ();
		}
	}
}
