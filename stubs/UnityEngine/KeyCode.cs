// Stand-in for UnityEngine.KeyCode (key and button codes, engine numbering).
namespace UnityEngine
{
	/// <summary>
	/// Keys of the keyboard and mouse buttons that the game and its bindings name.
	/// </summary>
	public enum KeyCode
	{
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97,
		B = 98,
		D = 100,
		E = 101,
		F = 102,
		Q = 113,
		X = 120,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323
	}
}
