// Stand-in for InControl's Key (keyboard keys a binding can name).
namespace InControl
{
	/// <summary>
	/// Keyboard keys a binding can name; each is the engine's KeyCode of the same name.
	/// </summary>
	public enum Key
	{
		None,
		Escape,
		Return,
		Space,
		Tab,
		Backspace,
		LeftArrow,
		RightArrow,
		UpArrow,
		DownArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
