// Stand-in for 2D Toolkit's tk2dTextMesh (a text label: keeps its text and colour).
using UnityEngine;

/// <summary>
/// A text label; nothing is drawn, the text and colour are kept for readers.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
	#region Data (Consider as private)
	string _text = string.Empty;
	Color _color = Color.white;
	#endregion

	#region Properties
	/// <summary>
	/// The shown text; null is kept as empty.
	/// </summary>
	public string text
	{
		get { return _text; }
		set { _text = value ?? string.Empty; }
	}

	/// <summary>
	/// Text colour, white by default.
	/// </summary>
	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}
	#endregion
}
