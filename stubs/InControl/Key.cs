// Stand-in for InControl's Key (keyboard keys a binding can name).
namespace InControl
{
	/// <summary>
	/// Keyboard keys a binding can name; each is the engine's KeyCode of the same name.
	/// </summary>
	public enum Key
	{
		Escape, Space, Backspace, LeftArrow, RightArrow, UpArrow, DownArrow,
		D, E, F, Q
	}
}
