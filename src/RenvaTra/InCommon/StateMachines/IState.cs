/*
 * State-machine state with Begin, Update, FixedUpdate and End hooks, plus a ChangeState callback
 * that can only be set.
 */
using System;

namespace RenvaTra.InCommon.StateMachines
{
	public interface IState
	{

		void Begin();
		void Update();
		void FixedUpdate();
		void End();

		Action<IState> ChangeState { set; }
	}
}
