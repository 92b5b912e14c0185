/*
 * An InControl action set for menu navigation. It has a confirm action bound to Action1, plus
 * direction groups for the d-pad, left stick and right stick. Each group builds four one-direction
 * actions, joins them into a two-axis action, and binds each one to the matching controller input;
 * the stick groups also get a press action. The single-direction actions stay private, so callers
 * read only the combined axes and the buttons.
 */
using InControl;

public class TwinStickMenuInput : PlayerActionSet {
    public PlayerAction Ok;

    public PlayerTwoAxisAction DPadDirection;

    private PlayerAction DPadLeft;
    private PlayerAction DPadRight;
    private PlayerAction DPadUp;
    private PlayerAction DPadDown;

    public PlayerAction L3Button;
    public PlayerTwoAxisAction L3Direction;

    private PlayerAction L3Left;
    private PlayerAction L3Right;
    private PlayerAction L3Up;
    private PlayerAction L3Down;

    public PlayerAction R3Button;
    public PlayerTwoAxisAction R3Direction;

    private PlayerAction R3Left;
    private PlayerAction R3Right;
    private PlayerAction R3Up;
    private PlayerAction R3Down;

    float lowerDeadZone = 0.45f;
    float upperDeadZone = 0.65f;

    public TwinStickMenuInput() {
        Ok = CreatePlayerAction( "Ok" );
        Ok.AddDefaultBinding(InputControlType.Action1);

        DPadLeft = CreatePlayerAction("DPadLeft");
        DPadRight = CreatePlayerAction("DPadRight");
        DPadUp = CreatePlayerAction("DPadUp");
        DPadDown = CreatePlayerAction("DPadDown");
        // Arguments go in the order negative x, positive x, negative y, positive y. Down is
        // therefore passed before Up, and pushing up gives a positive y.
        DPadDirection = CreateTwoAxisPlayerAction(DPadLeft, DPadRight, DPadDown, DPadUp);

        DPadLeft.AddDefaultBinding(InputControlType.DPadLeft);
        DPadRight.AddDefaultBinding(InputControlType.DPadRight);
        DPadUp.AddDefaultBinding(InputControlType.DPadUp);
        DPadDown.AddDefaultBinding(InputControlType.DPadDown);


        L3Button = CreatePlayerAction("L3Button");
        L3Left = CreatePlayerAction("L3Left");
        L3Right = CreatePlayerAction("L3Right");
        L3Up = CreatePlayerAction("L3Up");
        L3Down = CreatePlayerAction("L3Down");

        L3Direction = CreateTwoAxisPlayerAction(L3Left, L3Right, L3Down, L3Up);

        // Stick directions bind to the stick's half-axes, so each one-direction action follows how
        // far the stick leans that way rather than acting as a digital press.
        L3Button.AddDefaultBinding(InputControlType.LeftStickButton);
        L3Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        L3Right.AddDefaultBinding(InputControlType.LeftStickRight);
        L3Up.AddDefaultBinding(InputControlType.LeftStickUp);
        L3Down.AddDefaultBinding(InputControlType.LeftStickDown);



        R3Button = CreatePlayerAction("R3Button");
        R3Left = CreatePlayerAction("R3Left");
        R3Right = CreatePlayerAction("R3Right");
        R3Up = CreatePlayerAction("R3Up");
        R3Down = CreatePlayerAction("R3Down");

        R3Direction = CreateTwoAxisPlayerAction(R3Left, R3Right, R3Down, R3Up);

        R3Button.AddDefaultBinding(InputControlType.RightStickButton);
        R3Left.AddDefaultBinding(InputControlType.RightStickLeft);
        R3Right.AddDefaultBinding(InputControlType.RightStickRight);
        R3Up.AddDefaultBinding(InputControlType.RightStickUp);
        R3Down.AddDefaultBinding(InputControlType.RightStickDown);
    }
}
