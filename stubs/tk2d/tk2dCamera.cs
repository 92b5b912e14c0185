// Stand-in for 2D Toolkit's tk2dCamera (the 2D camera: native resolution and screen extents).
using UnityEngine;

/// <summary>
/// The 2D camera: one unit a pixel, origin at the lower left of the screen.
/// </summary>
public class tk2dCamera : MonoBehaviour
{
	#region Data (Consider as public)
	/// <summary>
	/// Width the layout was made for.
	/// </summary>
	public int nativeResolutionWidth = 1280;

	/// <summary>
	/// Height the layout was made for.
	/// </summary>
	public int nativeResolutionHeight = 720;
	#endregion

	#region Properties
	/// <summary>
	/// The visible area in camera units: from the lower left (0, 0) to the screen's size.
	/// </summary>
	public Rect ScreenExtents
	{
		get { return new Rect(0, 0, Screen.width, Screen.height); }
	}
	#endregion
}
