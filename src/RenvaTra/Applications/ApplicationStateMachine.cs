using System;
using RenvaTra.InCommon;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.ChainReactions;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Routes any IApplicationState that is not yet preloaded through a load state first. Other
	/// states pass through unchanged.
	/// </summary>
	public class ApplicationStateMachine : StateMachine
	{
		/// <summary>
		/// Creates the load state.
		/// </summary>
		public Func<IApplicationLoadState> CreateLoadState = () => new ApplicationLoadState ();
		
		/// <summary>
		/// Called when [change state].
		/// </summary>
		/// <param name="state">The state.</param>
		protected override IState VerifyState (IState state)
		{
			// only check application states
			if (state is IApplicationState)
			{
				ChainReaction chainReaction = new ChainReaction ();

                // CreateLoadState is a public field that can be replaced or cleared, so it is
                // checked before any preload step runs.
                if (CreateLoadState == null)
                    throw new Exception("CreateLoadState is null");

				// does this state need to load resources? if so
				// create a load state as an intermediate state.
				if (NeedsPreload ((IApplicationState)state, chainReaction))
				{
                    IApplicationLoadState loadState = CreateLoadState ();

					// The same chain, already stepped by NeedsPreload, is handed over, so the load
					// state continues the routine instead of restarting it.
					loadState.BeginLoad (chainReaction, (IApplicationState)state);

                    // The load state is entered instead; the requested state follows through
                    // ChangeState once the chain finishes.
                    state = loadState;
				}
			}
			
			return base.VerifyState (state);
		}

		/// <summary>
		/// Checks to see if the state has been preloaded..
		/// </summary>
		/// <returns><c>true</c>, if preload was needed, <c>false</c> otherwise.</returns>
		/// <param name="newState">New state.</param>
		bool NeedsPreload (IApplicationState newState, ChainReaction ch)
		{
			// States already preloaded are entered directly.
			if (newState.hasBeenPreloaded)
				return false;
			
			bool needsPreloading = false;
			
			// The preload routine runs synchronously until it yields BeginLoad. If it finishes
			// without that, no load state is needed.
			ch.Add (new EnumeratorChainReactionEvent (newState.PreloadRoutine ().GetEnumerator (), (x) =>
				{
					if (x is LoadOperationMessage && (LoadOperationMessage)x == LoadOperationMessage.BeginLoad)
					{
						needsPreloading = true;
					}
				}));
			
			// Caps synchronous stepping at one million updates and throws rather than hanging.
			int loopCheck = 1000000;
			
			// if we need to preload, we need to queue it up
			while (!needsPreloading && ch.Count > 0 && loopCheck-- > 0)
			{
				ch.Update ();
			}
			
			if (loopCheck <= 0)
			{
				throw new Exception ("Infinite Load Error");
			}

			return needsPreloading;
		}

	}
}
