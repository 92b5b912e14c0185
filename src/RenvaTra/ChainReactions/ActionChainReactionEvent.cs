using System;

namespace RenvaTra.ChainReactions
{
	/// <summary>
	/// An instant step: runs its action when begun.
	/// </summary>
	internal class ActionChainReactionEvent : IChainReactionEvent
	{
		#region Fields

		/// <summary>
		/// The action to run.
		/// </summary>
		readonly Action action;

		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.ChainReactions.ActionChainReactionEvent"/> class.
		/// </summary>
		public ActionChainReactionEvent (Action pAction)
		{
			action = pAction;
		}

		#endregion
		#region IChainReactionEvent members

		public ITimeProvider timeProvider { get; set; }

		public void Begin ()
		{
			if (action != null)
				action ();
		}

		public void Update ()
		{
		}

		public void End ()
		{
		}

		public bool CheckComplete ()
		{
			return true;
		}

		#endregion
	}
}
