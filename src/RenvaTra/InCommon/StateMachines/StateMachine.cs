namespace RenvaTra.InCommon.StateMachines
{
	/// <summary>
	/// Runs one IState at a time. A change asked for while a change is under way (for instance from
	/// inside Begin) is carried out as soon as the running one has finished.
	/// </summary>
	public class StateMachine
	{
		#region Fields

		/// <summary>
		/// The state asked for and not entered yet.
		/// </summary>
		IState pendingState;

		/// <summary>
		/// Whether a change is asked for and not carried out yet.
		/// </summary>
		bool hasPendingState;

		/// <summary>
		/// Whether ChangeState is running.
		/// </summary>
		bool isChanging;

		#endregion
		#region Properties

		/// <summary>
		/// The state that was begun last, or null.
		/// </summary>
		public IState currentState { get; private set; }

		#endregion
		#region Public methods

		/// <summary>
		/// Ends the current state, passes the new one through VerifyState, hands it its ChangeState
		/// callback and begins it.
		/// </summary>
		public void ChangeState (IState pState)
		{
			pendingState = pState;
			hasPendingState = true;

			if (isChanging)
				return;

			isChanging = true;

			try
			{
				while (hasPendingState)
				{
					IState next = pendingState;

					pendingState = null;
					hasPendingState = false;

					if (currentState != null)
					{
						currentState.End ();
					}

					currentState = VerifyState (next);
					currentState.ChangeState = ChangeState;
					currentState.Begin ();
				}
			}
			finally
			{
				isChanging = false;
			}
		}

		/// <summary>
		/// Updates the current state.
		/// </summary>
		public void Update ()
		{
			if (currentState != null)
				currentState.Update ();
		}

		/// <summary>
		/// Fixed-updates the current state.
		/// </summary>
		public void FixedUpdate ()
		{
			if (currentState != null)
				currentState.FixedUpdate ();
		}

		#endregion
		#region Protected methods

		/// <summary>
		/// May substitute the state about to be entered; the base returns it unchanged.
		/// </summary>
		protected virtual IState VerifyState (IState state)
		{
			return state;
		}

		#endregion
	}
}
