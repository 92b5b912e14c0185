// Stand-in for InControl's InputControlType (the controls of a game pad).
namespace InControl
{
	/// <summary>
	/// The controls of a game pad that a binding can name.
	/// </summary>
	public enum InputControlType
	{
		LeftStickUp,
		LeftStickDown,
		LeftStickLeft,
		LeftStickRight,
		LeftStickButton,
		RightStickUp,
		RightStickDown,
		RightStickLeft,
		RightStickRight,
		RightStickButton,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		LeftBumper,
		RightBumper,
		Action1,
		Action2,
		Action4,
		Command
	}
}
