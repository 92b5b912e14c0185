using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.MultiTouch;

/// <summary>
/// The start of the game: lives in the first scene, makes the session and the state machine,
/// enters StateBoot and steps the session's clock, metronome, pointer and machine every frame.
/// </summary>
public class ApplicationRoot : MonoBehaviour
{
	#region Types
	/// <summary>
	/// The application's state machine: every state gets the session before it is preloaded or
	/// begun, wherever it was made.
	/// </summary>
	class SessionStateMachine : ApplicationStateMachine
	{
		public ApplicationSession session;

		protected override IState VerifyState(IState state)
		{
			ApplicationState applicationState = state as ApplicationState;

			if (applicationState != null && applicationState.session == null)
			{
				applicationState.session = session;
			}

			return base.VerifyState(state);
		}
	}
	#endregion

	#region Data (Consider as private)
	SessionStateMachine machine;
	#endregion

	#region Getters/Setters
	public ApplicationSession session { get; private set; }
	#endregion

	#region Monomethods
	void Start()
	{
		session = new ApplicationSession();
		machine = new SessionStateMachine() { session = session };

		UnibillUtility.Load();
		MultiTouchInput.AddFingerSession(new ControllerEmulatedFingerSession(0));

		machine.ChangeState(new StateBoot());
	}

	void Update()
	{
		session.sheTime.Update(Time.deltaTime);

		// The metronome exists once the first StateBase has set up the music.
		if (session.metronomeWorld != null)
		{
			session.metronomeWorld.Update();
		}

		ControllerEmulatedFingerSession.UpdatePointerPos();
		MultiTouchInput.Update();

		machine.Update();
	}

	void FixedUpdate()
	{
		machine.FixedUpdate();
	}
	#endregion
}
