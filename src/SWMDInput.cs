using InControl;

/// <summary>
/// InControl action set of the game: playing (run, jump, pause command, place flag), tabs, and the
/// selection cursor of menus, each with keyboard and pad default bindings.
/// </summary>
public class SWMDInput : PlayerActionSet
{
	#region Actions

	public PlayerAction TabLeft;
	public PlayerAction TabRight;

	public PlayerAction Run;
	public PlayerAction Jump;
	public PlayerAction Command;
	public PlayerAction PlaceCheckpoint;

	public PlayerAction SelectionLeft;
	public PlayerAction SelectionRight;
	public PlayerAction SelectionUp;
	public PlayerAction SelectionDown;
	public PlayerAction SelectionOK;
	public PlayerAction SelectionCancel;

	#endregion
	#region Properties

	/// <summary>
	/// True in the frame any action of this set was pressed.
	/// </summary>
	public bool AnyWasPressed
	{
		get
		{
			return TabLeft.WasPressed || TabRight.WasPressed
				|| Run.WasPressed || Jump.WasPressed || Command.WasPressed || PlaceCheckpoint.WasPressed
				|| SelectionLeft.WasPressed || SelectionRight.WasPressed || SelectionUp.WasPressed || SelectionDown.WasPressed
				|| SelectionOK.WasPressed || SelectionCancel.WasPressed;
		}
	}

	#endregion
	#region Constructors

	public SWMDInput()
	{
		TabLeft = CreatePlayerAction("TabLeft");
		TabLeft.AddDefaultBinding(Key.Q);
		TabLeft.AddDefaultBinding(InputControlType.LeftBumper);

		TabRight = CreatePlayerAction("TabRight");
		TabRight.AddDefaultBinding(Key.E);
		TabRight.AddDefaultBinding(InputControlType.RightBumper);

		// Running only goes right, so the right direction on keys, D-pad and stick runs.
		Run = CreatePlayerAction("Run");
		Run.AddDefaultBinding(Key.RightArrow);
		Run.AddDefaultBinding(Key.D);
		Run.AddDefaultBinding(InputControlType.DPadRight);
		Run.AddDefaultBinding(InputControlType.LeftStickRight);

		Jump = CreatePlayerAction("Jump");
		Jump.AddDefaultBinding(Key.Space);
		Jump.AddDefaultBinding(Key.UpArrow);
		Jump.AddDefaultBinding(InputControlType.Action1);

		// Return and A stay off these keyboard bindings: the result screen reads them directly
		// for its cheat sequence.
		Command = CreatePlayerAction("Command");
		Command.AddDefaultBinding(Key.Escape);
		Command.AddDefaultBinding(InputControlType.Command);

		PlaceCheckpoint = CreatePlayerAction("PlaceCheckpoint");
		PlaceCheckpoint.AddDefaultBinding(Key.F);
		PlaceCheckpoint.AddDefaultBinding(InputControlType.Action4);

		SelectionLeft = CreatePlayerAction("SelectionLeft");
		SelectionLeft.AddDefaultBinding(Key.LeftArrow);
		SelectionLeft.AddDefaultBinding(InputControlType.DPadLeft);
		SelectionLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

		SelectionRight = CreatePlayerAction("SelectionRight");
		SelectionRight.AddDefaultBinding(Key.RightArrow);
		SelectionRight.AddDefaultBinding(InputControlType.DPadRight);
		SelectionRight.AddDefaultBinding(InputControlType.LeftStickRight);

		SelectionUp = CreatePlayerAction("SelectionUp");
		SelectionUp.AddDefaultBinding(Key.UpArrow);
		SelectionUp.AddDefaultBinding(InputControlType.DPadUp);
		SelectionUp.AddDefaultBinding(InputControlType.LeftStickUp);

		SelectionDown = CreatePlayerAction("SelectionDown");
		SelectionDown.AddDefaultBinding(Key.DownArrow);
		SelectionDown.AddDefaultBinding(InputControlType.DPadDown);
		SelectionDown.AddDefaultBinding(InputControlType.LeftStickDown);

		SelectionOK = CreatePlayerAction("SelectionOK");
		SelectionOK.AddDefaultBinding(Key.Space);
		SelectionOK.AddDefaultBinding(InputControlType.Action1);

		SelectionCancel = CreatePlayerAction("SelectionCancel");
		SelectionCancel.AddDefaultBinding(Key.Backspace);
		SelectionCancel.AddDefaultBinding(InputControlType.Action2);
	}

	#endregion
}
